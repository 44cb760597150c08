// Stand-in for Zenject's ModestTree.Assert: That() throws on false, CreateException() makes one.
using System;
using Zenject;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition) throw CreateException();
        }

        public static void That(bool condition, string message)
        {
            if (!condition) throw new ZenjectException("Assert hit! " + message);
        }

        public static Exception CreateException() { return new ZenjectException("Assert hit!"); }

        public static Exception CreateException(string message) { return new ZenjectException("Assert hit! " + message); }
    }
}

// Plays the game in process as host/ joins it (its scene and command language), each game from a
// clean slate: the game's static fields put back as they were before the first game, the engine,
// PlayerPrefs and tweens cleared, Random seeded, and what the stand-ins print captured.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using QuickGolf;
using QuickGolf.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickGolf.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected const string Tap = "press; release";
        protected const string Strike = "press; wait 0.5; release";
        protected const string ChipIn = Strike + "; hit Flag; hit LevelCompleteCollider";
        protected const string NextTee = "wait 2.6"; // the hole's text, then the camera's move

        static readonly List<(FieldInfo field, object value)> statics = typeof(GameController).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsInitOnly && !f.IsLiteral)
            .Select(f => (f, f.GetValue(null))).ToList();

        readonly TextWriter console = Console.Out;
        protected readonly StringWriter log = new StringWriter();
        protected Game game;

        protected static void Passed() { PrefsCenter.IsTutorialPassed = true; }

        // A new game; setup runs after the reset and before the scene is built (PlayerPrefs, Screen).
        protected void NewGame(Action setup = null, string testLevel = null, int seed = 1)
        {
            foreach (var (field, value) in statics)
                field.SetValue(null, value);
            Engine.Reset();
            DOTween.Clear();
            UnityEngine.Random.InitState(seed);
            setup?.Invoke();
            Console.SetOut(log);
            game = new Game(testLevel);
            Assert.DoesNotContain("ERROR", log.ToString());
        }

        // Runs commands (several in one string, split by ';') and returns what they printed.
        protected string Run(params string[] commands)
        {
            int start = log.GetStringBuilder().Length;
            foreach (var command in commands.SelectMany(c => c.Split(';')))
                game.Execute(command);
            string output = log.ToString().Substring(start);
            Assert.DoesNotContain("ERROR", output);
            return output;
        }

        // A line of `show`: "key: value" gives value, null when not shown.
        protected string Val(string key)
        {
            return game.Show().Split('\n').Where(l => l.StartsWith(key + ":")).Select(l => l.Substring(key.Length + 1).Trim()).FirstOrDefault();
        }

        protected T Get<T>() { return game.Container.Resolve<T>(); }

        protected Ball Ball { get { return Get<Ball>(); } }

        protected Level Current { get { return Get<LevelsManager>().CurrentLevel; } }

        protected static int Count(AudioSource source, string clip)
        {
            return source.PlayedClips.Count(c => c.name == clip);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}

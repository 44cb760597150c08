namespace QuickGolf
{
    public static class Constants
    {
        // Name of the child of every level that holds its ground meshes.
        public const string _fieldPartHolder = "FieldPartsHolder";
    }
}

public static class LevelScene { public static void Build(string name) { } }

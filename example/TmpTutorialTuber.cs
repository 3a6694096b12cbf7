public static partial class Scenes { public static void TutorialTuber() { } }

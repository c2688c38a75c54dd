// Stand-in for the TouchScript asset-store plug-in: the game's scripts only import these two
// namespaces and use nothing from them.
namespace TouchScript.Gestures { }
namespace TouchScript.Gestures.TransformGestures { }

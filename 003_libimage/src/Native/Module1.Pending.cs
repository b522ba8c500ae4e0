// not yet implemented: nothing (issue 5's mipmaps, collections and colour management are in
// Module1.Mipmaps.cs and Module1.Colour.cs)
//
// The Module1 functions below are called by the managed wrappers but do not work yet: each only
// exists so that libimage compiles. They return false, 0 or null, or do nothing. Whoever
// implements one moves it out of this file (delete it here in the same change).

internal static unsafe partial class Module1
{
}

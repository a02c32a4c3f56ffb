// _Module1.cs declares the C++ library's entries with three of its types named without the namespace.
global using TextBuffer = std.TextBuffer;
global using MapIteratorBase = std.MapIteratorBase;
global using av = std.TextBuffer;

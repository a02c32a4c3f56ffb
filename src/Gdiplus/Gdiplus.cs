using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// GDI+ (gdiplus.h) for a 32-bit process: the flat API's enums and opaque handles, and the C++
// wrapper classes with the offsets the code reads (a vtable first where the class has one).
namespace Gdiplus
{
  /// <summary>
  /// These values cross to native code as ints, so they must keep gdiplus.h's numbering.
  /// </summary>
  enum Status
  {
    Ok = 0,
    GenericError = 1,
    InvalidParameter = 2,
    OutOfMemory = 3,
    ObjectBusy = 4,
    InsufficientBuffer = 5,
    NotImplemented = 6,
    Win32Error = 7,
    WrongState = 8,
    Aborted = 9,
    FileNotFound = 10,
    ValueOverflow = 11,
    AccessDenied = 12,
    UnknownImageFormat = 13,
    FontFamilyNotFound = 14,
    FontStyleNotFound = 15,
    NotTrueTypeFont = 16,
    UnsupportedGdiplusVersion = 17,
    GdiplusNotInitialized = 18,
    PropertyNotFound = 19,
    PropertyNotSupported = 20,
    ProfileNotFound = 21
  }

  enum Unit
  {
    UnitWorld = 0,
    UnitDisplay = 1,
    UnitPixel = 2,
    UnitPoint = 3,
    UnitInch = 4,
    UnitDocument = 5,
    UnitMillimeter = 6
  }

  enum FillMode
  {
    FillModeAlternate = 0,
    FillModeWinding = 1
  }

  enum WrapMode
  {
    WrapModeTile = 0,
    WrapModeTileFlipX = 1,
    WrapModeTileFlipY = 2,
    WrapModeTileFlipXY = 3,
    WrapModeClamp = 4
  }

  enum ColorAdjustType
  {
    ColorAdjustTypeDefault = 0,
    ColorAdjustTypeBitmap = 1,
    ColorAdjustTypeBrush = 2,
    ColorAdjustTypePen = 3,
    ColorAdjustTypeText = 4,
    /// <summary>
    /// ColorAdjustTypeCount counts the types before it and is not a type itself.
    /// </summary>
    ColorAdjustTypeCount = 5,
    ColorAdjustTypeAny = 6
  }

  // Flat-API handles: opaque.
  struct GpGraphics { }
  struct GpPen { }
  struct GpPath { }
  struct GpBrush { }
  struct GpSolidFill { }
  struct GpTexture { }
  struct GpLineGradient { }
  struct GpImage { }
  struct GpBitmap { }
  struct GpImageAttributes { }

  /// <summary>
  /// Size 16 and these offsets assume 4-byte pointers, as in a 32-bit process.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 16)]
  unsafe struct GdiplusStartupInput
  {
    [FieldOffset(0)] public uint GdiplusVersion;
    [FieldOffset(4)] public void* DebugEventCallback;
    /// <summary>
    /// When nonzero, the caller must run NotificationHook from GdiplusStartupOutput itself.
    /// </summary>
    [FieldOffset(8)] public int SuppressBackgroundThread;
    [FieldOffset(12)] public int SuppressExternalCodecs;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  unsafe struct GdiplusStartupOutput
  {
    [FieldOffset(0)] public void* NotificationHook;
    [FieldOffset(4)] public void* NotificationUnhook;
  }

  [StructLayout(LayoutKind.Explicit, Size = 4)]
  [NativeCppClass]
  struct Color
  {
    /// <summary>
    /// One 32-bit value with alpha in the top byte, then red, green and blue.
    /// </summary>
    [FieldOffset(0)] public uint Argb;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  struct ColorMap
  {
    [FieldOffset(0)] public Color oldColor;
    [FieldOffset(4)] public Color newColor;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  struct Point
  {
    [FieldOffset(0)] public int X;
    [FieldOffset(4)] public int Y;
  }

  [StructLayout(LayoutKind.Explicit, Size = 16)]
  [NativeCppClass]
  struct Rect
  {
    [FieldOffset(0)] public int X;
    [FieldOffset(4)] public int Y;
    [FieldOffset(8)] public int Width;
    [FieldOffset(12)] public int Height;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  unsafe struct Graphics
  {
    /// <summary>
    /// These classes have no vtable, so the handle is at 0 and lastStatus holds the Status of the
    /// last call.
    /// </summary>
    [FieldOffset(0)] public GpGraphics* nativeGraphics;
    [FieldOffset(4)] public Status lastStatus;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  unsafe struct Pen
  {
    [FieldOffset(0)] public GpPen* nativePen;
    [FieldOffset(4)] public Status lastStatus;
  }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  unsafe struct GraphicsPath
  {
    [FieldOffset(0)] public GpPath* nativePath;
    [FieldOffset(4)] public Status lastStatus;
  }

  // Brush and its subclasses: vtable at 0.
  [StructLayout(LayoutKind.Explicit, Size = 12)]
  [NativeCppClass]
  unsafe struct Brush
  {
    /// <summary>
    /// The handle sits at 4 because the vtable pointer fills bytes 0 to 3.
    /// </summary>
    [FieldOffset(4)] public GpBrush* nativeBrush;
    [FieldOffset(8)] public Status lastStatus;
  }

  /// <summary>
  /// These subclasses add no fields, so they keep Brush's 12 bytes and its offsets.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 12)]
  [NativeCppClass]
  struct SolidBrush { }

  [StructLayout(LayoutKind.Explicit, Size = 12)]
  [NativeCppClass]
  struct TextureBrush { }

  [StructLayout(LayoutKind.Explicit, Size = 12)]
  [NativeCppClass]
  struct LinearGradientBrush { }

  // Image and Bitmap: vtable at 0.
  [StructLayout(LayoutKind.Explicit, Size = 16)]
  [NativeCppClass]
  unsafe struct Image
  {
    /// <summary>
    /// Size 16 leaves 4 bytes past lastStatus that nothing here reads.
    /// </summary>
    [FieldOffset(4)] public GpImage* nativeImage;
    [FieldOffset(8)] public Status lastStatus;
  }

  [StructLayout(LayoutKind.Explicit, Size = 16)]
  [NativeCppClass]
  struct Bitmap { }

  [StructLayout(LayoutKind.Explicit, Size = 8)]
  [NativeCppClass]
  unsafe struct ImageAttributes
  {
    [FieldOffset(0)] public GpImageAttributes* nativeImageAttr;
    [FieldOffset(4)] public Status lastStatus;
  }
}

/*
 * Measures text in points against the fonts of the default printer, using GDI calls on a printer
 * measurement Graphics. The constructor opens that Graphics and, when it exists, reads the
 * resolutions and builds a table that maps face names to pitch-and-family values by enumerating
 * font families. CreateMeasuredFont turns a name, size and style into a LOGFONT, reads its text
 * metrics and returns a MeasuredFont, whose width calls come back into the measurer with a size
 * given on each call. Every native call locks the shared Graphics, borrows its device context and
 * selects a temporary font, then undoes these steps in reverse order. The last LOGFONT built is
 * memoized by name, size and style.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Threading;

/// <summary>
/// Measures text with the metrics of the fonts on the default printer.
/// </summary>
[ImplementationNote("Manually implemented in Java due to lack of GDI+")]
internal sealed partial class PrinterTextMeasurer {

    /// <summary>
    /// Maps each enumerated face name to the FontPitchFamily reported for it. It is null when no
    /// printer was found, so any lookup has to come after a successful IsPrinterAvailable check.
    /// </summary>
    private readonly Hashtable fontTable;
    /// <summary>
    /// Null when no printer is installed. It is also the object every native-call method locks
    /// while it holds the device context.
    /// </summary>
    private readonly Graphics measurementGraphics;			// Used for measurement.
    /// <summary>
    /// Both resolutions stay zero when no printer exists.
    /// </summary>
    private readonly float dpiY;				// Resolution in the y direction.
    private readonly float dpiX;				// Resolution in the x direction.

	// For memoization
	private PrinterTextMeasurer.NativeGdi.LogFont cachedLogFont;
	/// <summary>
	/// A single-entry cache: name, size and style are the key and cachedLogFont is the value. A new
	/// combination replaces the previous entry rather than adding a second one.
	/// </summary>
	private String cachedFontName;
	private float cachedFontSize;
	private FontStyle cachedFontStyle;


    /// <summary>
    /// With no printer the constructor still succeeds. HasFont and IsPrinterAvailable then return
    /// false, and CreateMeasuredFont throws.
    /// </summary>
    internal PrinterTextMeasurer() {

        measurementGraphics = CreateMeasurementGraphics();			// Grab a measurement context.	This might be null if there aren't any printers.

        // Populate the list of font names.

        if ( IsPrinterAvailable() ) {

            // The resolutions are read once; the vertical one converts font metrics and the
            // horizontal one converts widths from device units to points.
            dpiY = GetGraphics().DpiY;
            dpiX = GetGraphics().DpiX;
            // The enumeration borrows the same Graphics under its lock, so measurementGraphics
            // must already be assigned above.
            fontTable = EnumerateFonts( GetGraphics() );
        }
    }


    /// <summary>
    /// Returns whether a printer is available and has the given font installed.
    /// </summary>
    internal bool HasFont( string fontName ) {

        // The order of the operands matters: fontTable is null without a printer, and the
        // short-circuit keeps IsFontInstalled from running. Names match through the Hashtable's
        // default key equality, which is case-sensitive for strings.
        return IsPrinterAvailable() && IsFontInstalled( fontName );
    }


    /// <summary>
    /// Return a MeasuredFont object that can compute the advance width of characters using a printer font.
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if there are no printers installed.</exception>
    internal PrinterTextMeasurer.MeasuredFont CreateMeasuredFont(String fontName, float fontSize, FontStyle fontStyle) {

		if (!IsPrinterAvailable()) {
			throw new InvalidOperationException("No printer is available.");
		}

		// Goes through the single-entry cache, so repeated calls with the same name, size and
		// style reuse one LogFont instance.
		PrinterTextMeasurer.NativeGdi.LogFont customFont = GetLogFont(fontName, fontSize, fontStyle);
		// Convert from device units (pixels) to points.
		PrinterTextMeasurer.NativeGdi.TextMetric metric = QueryTextMetrics(customFont, GetGraphics());

		// These metrics are taken only for fontSize. MeasuredFont keeps them fixed even though its
		// width methods take a different size on each call.
		float ascent		= ToPoints( metric.TmAscent );
		float descent		= ToPoints( metric.TmDescent );
		// The three parts are summed in device units and converted once. For ascent 50, descent 12
		// and external leading 4, ToPoints receives 66 device units.
		float lineSpacing	= ToPoints( metric.TmAscent + metric.TmDescent + metric.TmExternalLeading );

		return new PrinterTextMeasurer.MeasuredFont( this, fontName, fontStyle, ascent, descent, lineSpacing );
	}

    /// <summary>
    /// Only zero counts as invalid here; ValidateHandle also rejects -1.
    /// </summary>
    private static bool IsValidHandle( IntPtr handle ) {

        return handle != IntPtr.Zero;
    }


    /// <summary>
    /// Returns the TEXTMETRIC of logFont as realized on the printer device context, in device
    /// units. The steps run in order: lock, GetHdc, create the font, select it, query. The finally
    /// blocks undo them in reverse, so the original font is back in the DC before the created one
    /// is deleted and the DC is released.
    /// </summary>
    private PrinterTextMeasurer.NativeGdi.TextMetric QueryTextMetrics( PrinterTextMeasurer.NativeGdi.LogFont logFont, Graphics measureGraphics ) {

        IntPtr hdc = IntPtr.Zero;
        IntPtr fontHandle = IntPtr.Zero;
        IntPtr previousFont = IntPtr.Zero;

        bool lockTaken = false;
        Graphics lockedGraphics = null;

        PrinterTextMeasurer.NativeGdi.TextMetric result;

        try {

            // Assigning inside the call records the object actually locked, so the outer finally
            // exits that same object. lockTaken keeps Exit from running on a lock that was never
            // acquired.
            Monitor.Enter( lockedGraphics = measureGraphics, ref lockTaken );

            try {

                // The HDC must be released before other code uses this Graphics again, which is
                // why ReleaseHdc sits in the finally block still inside the lock.
                hdc = measureGraphics.GetHdc();

                fontHandle = PrinterTextMeasurer.NativeGdi.CreateFontIndirect( logFont );
                ValidateHandle( fontHandle );

                // SelectObject returns the font that was selected before. Keeping it lets the
                // finally block put the DC back as it was.
                previousFont = PrinterTextMeasurer.NativeGdi.SelectObject( hdc, fontHandle );
                ValidateHandle( previousFont );

                PrinterTextMeasurer.NativeGdi.GetTextMetrics( hdc, out result );
            }
            finally {
                // Restoring first detaches the created font from the DC, since a GDI object should
                // not be deleted while it is selected. Each undo step is guarded by its own
                // handle, so a failure midway undoes only what was already done.
                if ( previousFont != IntPtr.Zero ) {
                    PrinterTextMeasurer.NativeGdi.SelectObject( hdc, previousFont );
                }
                if ( fontHandle != IntPtr.Zero ) {
                    PrinterTextMeasurer.NativeGdi.DeleteObject( fontHandle );
                }
                if ( IsValidHandle( hdc ) ) {
                    measureGraphics.ReleaseHdc();
                }
            }
        }
        finally {
            if ( lockTaken ) {
                Monitor.Exit( lockedGraphics );
            }
        }

        return result;
    }


	/// <summary>
	/// On a cache miss this builds a new LogFont and overwrites the cache. Alternating between two
	/// fonts therefore rebuilds the LogFont on every call.
	/// </summary>
	private PrinterTextMeasurer.NativeGdi.LogFont GetLogFont( String fontName, float fontSize, FontStyle fontStyle ) {

		PrinterTextMeasurer.NativeGdi.LogFont customFont;
		if ( IsCached( fontName, fontSize, fontStyle ) ) {
			// LogFont is a class, so a hit returns the very instance that was cached. Changing its
			// fields would change every later result for that key.
			customFont = GetCachedLogFont();
		}
		else {
			// Convert from point size to device units.
			customFont = BuildLogFont( fontName, fontSize, fontStyle );
			SetCache( customFont, fontName, fontSize, fontStyle );
		}
		return customFont;
	}


	private bool IsCached( String fontName, float fontSize, FontStyle fontStyle ) {

		// Exact equality on all three parts: 10 and 10.0001 points are different keys. Names use
		// ordinal, case-sensitive string equality.
		return (fontName == cachedFontName && fontSize == cachedFontSize && fontStyle == cachedFontStyle);
	}


	private PrinterTextMeasurer.NativeGdi.LogFont GetCachedLogFont() {

		return cachedLogFont;
	}


	private void SetCache( PrinterTextMeasurer.NativeGdi.LogFont logFont, String fontName, float fontSize, FontStyle fontStyle ) {

		cachedLogFont = logFont;
		cachedFontName = fontName;
		cachedFontSize = fontSize;
		cachedFontStyle = fontStyle;
	}


	/// <summary>
	/// Lets System.Drawing fill the LOGFONT for the printer Graphics. It then sets output precision
	/// to the TrueType value and copies the pitch-and-family value found during enumeration.
	/// </summary>
	private PrinterTextMeasurer.NativeGdi.LogFont BuildLogFont( String fontName, float fontSize, FontStyle fontStyle ) {

		PrinterTextMeasurer.NativeGdi.LogFont customFont = new PrinterTextMeasurer.NativeGdi.LogFont();
		bool lockTaken = false;
		Object obj = null;

		try {

			// ToLogFont uses the Graphics, so it runs under the same lock as the native calls.
			Monitor.Enter( obj = GetGraphics(), ref lockTaken );

			Font font = new Font( fontName, fontSize, fontStyle );

			try {

				font.ToLogFont( customFont, GetGraphics() );
			}
			finally {

				// Only the managed Font is disposed; customFont keeps the values copied into it.
				font.Dispose();
			}
		}
		finally {

			if ( lockTaken ) {
				Monitor.Exit( obj );
			}
		}

		// Set after ToLogFont, so these two fields overwrite whatever it wrote.
		customFont.OutPrecision = PrinterTextMeasurer.NativeGdi.OutputPrecision.TtPrecis;
		customFont.PitchAndFamily = GetPitchAndFamily( fontName );

		return customFont;
	}

    /// <summary>
    /// Names that were not enumerated fall back to DefaultPitch. Its value is zero, which also
    /// equals FfDontCare, so GDI chooses both pitch and family itself.
    /// </summary>
    private PrinterTextMeasurer.NativeGdi.FontPitchFamily GetPitchAndFamily( String fontName ) {

        if ( !GetFontTable().ContainsKey( fontName ) ) {
            return PrinterTextMeasurer.NativeGdi.FontPitchFamily.DefaultPitch;
        }

        return (PrinterTextMeasurer.NativeGdi.FontPitchFamily)this.GetFontTable()[fontName];
    }

    /// <summary>
    /// Returns a width in device units for one code point in the font already selected into hdc. It
    /// tries three GDI calls in turn and returns zero when all of them fail. The text extent comes
    /// first, then the A+B+C advance (for example A = -1, B = 10, C = 2 gives 11), then the plain
    /// character width.
    /// </summary>
    private static int MeasureCharacter( IntPtr hdc, int codePoint ) {

        IntPtr deviceContext = hdc;
        int width;

        // Code points above 0xFFFF become a surrogate pair; others are a single UTF-16 char.
        char c = (char)codePoint;
        // For 0x1F600 the string holds two UTF-16 chars, and character.Length passes 2 to the
        // extent call.
        string character = codePoint > 0xFFFF ? Char.ConvertFromUtf32( codePoint ) : c.ToString();

        PrinterTextMeasurer.NativeGdi.TextSize size;

        if ( PrinterTextMeasurer.NativeGdi.GetTextExtentPoint32( deviceContext, character, character.Length, out size ) ) {
            // Only the horizontal extent is used; the height is ignored.
            width = (int)size.Width;
        }
        else {
            PrinterTextMeasurer.NativeGdi.CharAbcWidths abc;
            if ( PrinterTextMeasurer.NativeGdi.GetCharABCWidths( hdc, (uint)codePoint, (uint)codePoint, out abc ) ) {
                width = abc.LeftSideBearing + (int)abc.GlyphWidth + abc.RightSideBearing;
            }
            else {
                // A one-element array receives the width for the single-code-point range.
                int[] widths = new int[1];
                if ( PrinterTextMeasurer.NativeGdi.GetCharWidth32( hdc, (uint)codePoint, (uint)codePoint, widths ) ) {
                    width = widths[0];
                }
                else {
                    width = 0;
                }
            }
        }

        return width;
    }

    /// <summary>
    /// Follows the same lock, borrow, select and restore sequence as QueryTextMetrics, applied to
    /// one code point.
    /// </summary>
    private float GetCharacterWidthForLogFont( int codePoint, PrinterTextMeasurer.NativeGdi.LogFont logFont ) {

        IntPtr hdc = IntPtr.Zero;
		IntPtr fontHandle = IntPtr.Zero;
		IntPtr previousFont = IntPtr.Zero;

		bool lockTaken = false;
		Graphics graphics = null;
		int width;

		try {

			// GetGraphics returns the same field on every call, so the object locked here is the
			// one whose HDC is borrowed and released below.
			Monitor.Enter( graphics = GetGraphics(), ref lockTaken );

			try {

				hdc = GetGraphics().GetHdc();

				fontHandle = PrinterTextMeasurer.NativeGdi.CreateFontIndirect( logFont );
				ValidateHandle( fontHandle );

				previousFont = PrinterTextMeasurer.NativeGdi.SelectObject( hdc, fontHandle );
				ValidateHandle( previousFont );

				// The font must already be selected, or the DC's default font would be measured
				// instead.
				width = MeasureCharacter( hdc, codePoint );
			}
			finally {
				if ( previousFont != IntPtr.Zero ) {
					PrinterTextMeasurer.NativeGdi.SelectObject( hdc, previousFont );
				}
				if ( fontHandle != IntPtr.Zero ) {
					PrinterTextMeasurer.NativeGdi.DeleteObject( fontHandle );
				}
				if ( IsValidHandle( hdc ) ) {
					GetGraphics().ReleaseHdc();
				}
			}
		}
		finally {
			if ( lockTaken ) {
				Monitor.Exit( graphics );
			}
		}

		// Widths are measured in printer device units and turned into points with the printer's
		// horizontal resolution.
		return ToHorizontalPoints( width );

	}


	/// <summary>
	/// The width scales with fontSize because that size goes into the LogFont; the size the
	/// MeasuredFont was created with plays no part.
	/// </summary>
	private float GetCharacterWidth( int codePoint, String fontName, float fontSize, FontStyle fontStyle ) {

		// Memoize this function for better performance.
		return GetCharacterWidthForLogFont( codePoint, GetLogFont( fontName, fontSize, fontStyle ) );
	}


	/// <summary>
	/// Selects the font once for the whole string and adds up each code point's device width, so
	/// the result is a sum of single-character widths rather than one extent of the whole string.
	/// An empty string still takes the lock and the DC, and it converts zero device units.
	/// </summary>
	private float GetStringWidthForLogFont( String text, PrinterTextMeasurer.NativeGdi.LogFont logFont ) {

		IntPtr hdc = IntPtr.Zero;
		IntPtr fontHandle = IntPtr.Zero;
		IntPtr previousFont = IntPtr.Zero;
		int deviceUnits = 0;
		Graphics graphics = null;
		bool lockTaken = false;

		try {
			Monitor.Enter( graphics = GetGraphics(), ref lockTaken );

			try {

				hdc = GetGraphics().GetHdc();

				fontHandle = PrinterTextMeasurer.NativeGdi.CreateFontIndirect( logFont );
				ValidateHandle( fontHandle );

				previousFont = PrinterTextMeasurer.NativeGdi.SelectObject( hdc, fontHandle );
				ValidateHandle( previousFont );

				CodePointEnumerator codePoints = new CodePointEnumerator( text );
				while ( codePoints.MoveNext() ) {

					// The widths are accumulated as integer device units and converted once, after
					// the loop.
					deviceUnits += MeasureCharacter( hdc, codePoints.method_1() );
				}
			}
			finally {

				if ( previousFont != IntPtr.Zero ) {
					PrinterTextMeasurer.NativeGdi.SelectObject( hdc, previousFont );
				}
				if ( fontHandle != IntPtr.Zero ) {
					PrinterTextMeasurer.NativeGdi.DeleteObject( fontHandle );
				}
				if ( IsValidHandle( hdc ) ) {
					GetGraphics().ReleaseHdc();
				}
			}
		}
		finally {

			if ( lockTaken ) {
				Monitor.Exit( graphics );
			}
		}

		return ToHorizontalPoints( deviceUnits );
    }

    /// <summary>
    /// Rejects zero and -1. The exception passes through the surrounding finally blocks, which undo
    /// what was already acquired.
    /// </summary>
    private static void ValidateHandle( IntPtr handle ) {
        if (handle == IntPtr.Zero || handle.ToInt32() == -1) {
            throw new InvalidOperationException("font handle is invalid");
        }
    }


    private float GetStringWidth( String text, String fontName, float fontSize, FontStyle fontStyle ) {

        // Memoize this function for better performance.
        return GetStringWidthForLogFont( text, GetLogFont( fontName, fontSize, fontStyle ) );
    }

	/// <summary>
	/// Converts to points.
	/// </summary>
    private float ToPoints( double pixels ) {

        // Vertical metrics use dpiY. The pixel count and resolution are passed to
        // UnitConverter.smethod_15, and its double result is narrowed to float.
        return (Single)UnitConverter.smethod_15( pixels, GetDpiY() );
    }

    private float ToHorizontalPoints( double pixels ) {

        return (Single)UnitConverter.smethod_15( pixels, dpiX );
    }

    /// <summary>
    /// Returns null instead of throwing when there is no valid printer or printing is not
    /// implemented on the platform. Any other exception still propagates.
    /// </summary>
    private static Graphics CreateMeasurementGraphics() {

        Graphics graphics = null;

        try {
            // A new PrinterSettings refers to the default printer.
            PrinterSettings printer = new PrinterSettings();
            graphics = printer.CreateMeasurementGraphics();
        }
        catch (InvalidPrinterException) {}
        catch (NotImplementedException) {}

        return graphics;
    }

    private Graphics GetGraphics() {

        return measurementGraphics;
    }

    public bool IsPrinterAvailable() {

        // Availability is fixed at construction; a printer added later is not seen by this
        // instance.
        return !(measurementGraphics == null);
    }

    private float GetDpiY() {

        return dpiY;
    }

    private Hashtable GetFontTable() {

        return fontTable;
    }

    private bool IsFontInstalled( String fontName ) {

        // Contains on a Hashtable checks keys, just like the ContainsKey call in
        // GetPitchAndFamily.
        return this.GetFontTable().Contains( fontName );
    }

    // Find all installed fonts.
    private static Hashtable EnumerateFonts( Graphics measureGraphics ) {

        IntPtr hdc = IntPtr.Zero;
        Hashtable fontNames = new Hashtable();

        // GDI calls this delegate back during EnumFontFamiliesEx only, before that call returns.
        PrinterTextMeasurer.NativeGdi.FontEnumProc enumFontProc = new PrinterTextMeasurer.NativeGdi.FontEnumProc( EnumFontCallback );

        // prepare LOGFONT structure
        PrinterTextMeasurer.NativeGdi.LogFont logFont = new PrinterTextMeasurer.NativeGdi.LogFont();
        logFont.CharSet = 1;       // DEFAULT_CHARSET
        // An empty face name asks GDI to enumerate every face rather than one named family.
        logFont.FaceName = String.Empty;

        bool lockTaken = false;

        Graphics lockedGraphics = null;

        try {

            Monitor.Enter( lockedGraphics = measureGraphics, ref lockTaken );

            try {

                hdc = measureGraphics.GetHdc();

                // The Hashtable is passed through to the callback as its last argument, and the
                // callback fills it. The return value is not used.
                PrinterTextMeasurer.NativeGdi.EnumFontFamiliesEx( hdc, logFont, enumFontProc, fontNames, 0 );
            }
            finally {

                // The null check covers a Graphics passed in from outside; the constructor passes
                // one only after IsPrinterAvailable succeeds.
                if ( measureGraphics != null && IsValidHandle( hdc ) ) {
                    measureGraphics.ReleaseHdc();
                }
            }
        }
        finally {

            if ( lockTaken ) {
                Monitor.Exit( lockedGraphics );
            }
        }

        return fontNames;
    }

    // In the callback, use the local font names to populate the object's local font name list.
    private static int EnumFontCallback( ref PrinterTextMeasurer.NativeGdi.EnumLogFontInfo fontInfo, ref PrinterTextMeasurer.NativeGdi.NewTextMetricEx metricEx, PrinterTextMeasurer.NativeGdi.FontTypeFlags fontType, Hashtable fontNames ) {

        // Fonts that are not raster fonts pass this test; a raster font is kept only when it is
        // also a device font.
        if ( (fontType & PrinterTextMeasurer.NativeGdi.FontTypeFlags.RasterFontType) == PrinterTextMeasurer.NativeGdi.FontTypeFlags.RasterFontType
          && (fontType & PrinterTextMeasurer.NativeGdi.FontTypeFlags.DeviceFontType) != PrinterTextMeasurer.NativeGdi.FontTypeFlags.DeviceFontType
        ) {
            return 1;       // Raster font that isn't a device font, so skip it.
        }

        PrinterTextMeasurer.NativeGdi.LogFont logFont = fontInfo.LogFont;
        String name = logFont.FaceName;
        // The pitch-and-family value comes from the NEWTEXTMETRIC part of the callback data.
        PrinterTextMeasurer.NativeGdi.FontPitchFamily pitch = metricEx.Metric.TmPitchAndFamily;

        if ( name.StartsWith( "@" ) ) {

            // vertical font (e.g., @MS Mincho), so skip it.
            return 1;
        }

        // With an empty face name GDI can report one face several times, once per character set.
        // The first report keeps its pitch value and later duplicates are dropped.
        if ( !fontNames.Contains( name ) ) {
                fontNames.Add( name, pitch );
        }

        // Returning nonzero keeps GDI enumerating; zero would stop the enumeration.
        return 1;
    }


    private static partial class NativeGdi {

        /// <summary>
        /// CharSet.Auto selects the wide-character entry points on Unicode Windows, matching the
        /// char fields and TCHAR strings in the structures below.
        /// </summary>
        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern IntPtr SelectObject( IntPtr hdc, IntPtr gdiObject );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern bool DeleteObject( IntPtr gdiObject );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern bool GetTextMetrics( IntPtr hdc, out PrinterTextMeasurer.NativeGdi.TextMetric metric );

        /// <summary>
        /// LogFont is a class, so LPStruct marshals a pointer to a copy of its fields.
        /// </summary>
        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern IntPtr CreateFontIndirect( [In] [MarshalAs( UnmanagedType.LPStruct )] PrinterTextMeasurer.NativeGdi.LogFont logFont );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern int EnumFontFamiliesEx( IntPtr hdc, [In] [MarshalAs( UnmanagedType.LPStruct )] PrinterTextMeasurer.NativeGdi.LogFont logFont, PrinterTextMeasurer.NativeGdi.FontEnumProc callback, Hashtable fontNames, uint flags );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern bool GetTextExtentPoint32( IntPtr hdc, String text, int length, out PrinterTextMeasurer.NativeGdi.TextSize size );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern bool GetCharABCWidths( IntPtr hdc, uint firstChar, uint lastChar, out PrinterTextMeasurer.NativeGdi.CharAbcWidths widths );

        [DllImport( "Gdi32.dll", CharSet = CharSet.Auto )]
        public static extern bool GetCharWidth32( IntPtr hdc, uint firstChar, uint lastChar, [Out] int[] widths );


        // Structures


        //typedef struct tagLOGFONT
        //{
        //  LONG      lfHeight;
        //  LONG      lfWidth;
        //  LONG      lfEscapement;
        //  LONG      lfOrientation;
        //  LONG      lfWeight;
        //  BYTE      lfItalic;
        //  BYTE      lfUnderline;
        //  BYTE      lfStrikeOut;
        //  BYTE      lfCharSet;
        //  BYTE      lfOutPrecision;
        //  BYTE      lfClipPrecision;
        //  BYTE      lfQuality;
        //  BYTE      lfPitchAndFamily;
        //  TCHAR     lfFaceName[LF_FACESIZE];
        //} LOGFONT;
        [StructLayout( LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto )]
        public sealed class LogFont {

            public int Height; // lfHeight
            public int Width; // lfWidth
            public int Escapement; // lfEscapement
            public int Orientation; // lfOrientation
            public int Weight; // lfWeight
            public byte Italic; // lfItalic
            public byte Underline; // lfUnderline
            public byte StrikeOut; // lfStrikeOut
            public byte CharSet; // lfCharSet
            public PrinterTextMeasurer.NativeGdi.OutputPrecision OutPrecision; // lfOutPrecision
            public byte ClipPrecision; // lfClipPrecision
            public byte Quality; // lfQuality
            /// <summary>
            /// FontPitchFamily is byte-based, so it takes the single BYTE slot of lfPitchAndFamily
            /// and keeps the layout aligned.
            /// </summary>
            public PrinterTextMeasurer.NativeGdi.FontPitchFamily PitchAndFamily; // lfPitchAndFamily
            /// <summary>
            /// SizeConst 32 matches LF_FACESIZE; the marshaller cuts longer names to fit.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
            public String FaceName; // lfFaceName
        }



        //typedef struct {
        //  LONG    tmHeight;
        //  LONG    tmAscent;
        //  LONG    tmDescent;
        //  LONG    tmInternalLeading;
        //  LONG    tmExternalLeading;
        //  LONG    tmAveCharWidth;
        //  LONG    tmMaxCharWidth;
        //  LONG    tmWeight;
        //  LONG    tmOverhang;
        //  LONG    tmDigitizedAspectX;
        //  LONG    tmDigitizedAspectY;
        //  WCHAR   tmFirstChar;
        //  WCHAR   tmLastChar;
        //  WCHAR   tmDefaultChar;
        //  WCHAR   tmBreakChar;
        //  BYTE    tmItalic;
        //  BYTE    tmUnderlined;
        //  BYTE    tmStruckOut;
        //  BYTE    tmPitchAndFamily;
        //  BYTE    tmCharSet;
        //} TEXTMETRIC, *LPTEXTMETRIC;

        // Let the marshaller lay out the structure for us.
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct TextMetric {

            public int TmHeight;
            public int TmAscent;
            public int TmDescent;
            public int TmInternalLeading;
            public int TmExternalLeading;
            public int TmAveCharWidth;
            public int TmMaxCharWidth;
            public int TmWeight;
            public int TmOverhang;
            public int TmDigitizedAspectX;
            public int TmDigitizedAspectY;
            public char TmFirstChar;
            public char TmLastChar;
            public char TmDefaultChar;
            public char TmBreakChar;
            public byte TmItalic;
            public byte TmUnderlined;
            public byte TmStruckOut;
            public byte TmPitchAndFamily;
            public byte TmCharSet;
        }



        //typedef struct _SIZE {
        //  LONG cx;
        //  LONG cy;
        //} SIZE, *LPSIZE;
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct TextSize {

            public long Width; // x device units
            public long Height; // y device units
        }



        //typedef struct _ABC {
        //  int  abcA;
        //  UINT abcB;
        //  int  abcC;
        //} ABC, *PABC, *NPABC, *LPABC;
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct CharAbcWidths {

            /// <summary>
            /// The bearings are signed and may be negative, which is why MeasureCharacter adds them
            /// as int.
            /// </summary>
            public int LeftSideBearing;
            public uint GlyphWidth;
            public int RightSideBearing;
        }



        /// <summary>
        /// The low bits carry the pitch and the high nibble the family, so values combine with OR:
        /// FixedPitch | FfModern is 49. DefaultPitch and FfDontCare are both zero.
        /// </summary>
        [Flags]
        public enum FontPitchFamily : byte {

            DefaultPitch = 0,
            FixedPitch = 1,
            VariablePitch = 2,

            FfDontCare = 0,
            FfRoman = 16,  // = 0x10
            FfSwiss = 32, // = 0x20
            FfModern = 48, // = 0x30
            FfScript = 64, // = 0x40
            FfDecorative = 80, // = 0x50
        }


        // typedef int (CALLBACK* FONTENUMPROC)(const LOGFONT *, const TEXTMETRIC *, DWORD, LPARAM);   // Wingdi.h
        public delegate int FontEnumProc( ref PrinterTextMeasurer.NativeGdi.EnumLogFontInfo fontInfo, ref PrinterTextMeasurer.NativeGdi.NewTextMetricEx metricEx, PrinterTextMeasurer.NativeGdi.FontTypeFlags fontType, Hashtable fontNames );


        //typedef struct ENUMLOGFONTEX { 
        //  LOGFONT   elfLogFont; 
        //  BCHAR     elfFullName[LF_FULLFACESIZE]; 
        //  BCHAR     elfStyle[LF_FACESIZE]; 
        //  BCHAR     elfScript[LF_FACESIZE]; 
        //} ENUMLOGFONT;
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct EnumLogFontInfo {

            /// <summary>
            /// The callback reads only LogFont.FaceName. The other strings are laid out so the
            /// structure matches ENUMLOGFONTEX in size and order.
            /// </summary>
            public PrinterTextMeasurer.NativeGdi.LogFont LogFont;
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64 )]
            public String FullName;     // LF_FULLFACESIZE = 64
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
            public String Style;     // LF_FACESIZE = 32
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
            public String Script;     // LF_FACESIZE = 32
        }


        //typedef struct NEWTEXTMETRIC {
        //  LONG tmHeight;
        //  LONG tmAscent;
        //  LONG tmDescent;
        //  LONG tmInternalLeading;
        //  LONG tmExternalLeading;
        //  LONG tmAveCharWidth;
        //  LONG tmMaxCharWidth;
        //  LONG tmWeight;
        //  LONG tmOverhang;
        //  LONG tmDigitizedAspectX;
        //  LONG tmDigitizedAspectY;
        //  BCHAR tmFirstChar;
        //  BCHAR tmLastChar;
        //  BCHAR tmDefaultChar;
        //  BCHAR tmBreakChar;
        //  BYTE tmItalic;
        //  BYTE tmUnderlined;
        //  BYTE tmStruckOut;
        //  BYTE tmPitchAndFamily;
        //  BYTE tmCharSet;
        //  DWORD ntmFlags;
        //  UINT ntmSizeEM;
        //  UINT ntmCellHeight;
        //  UINT ntmAvgWidth;
        //} NEWTEXTMETRIC; 
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct NewTextMetric {

            public int TmHeight;
            public int TmAscent;
            public int TmDescent;
            public int TmInternalLeading;
            public int TmExternalLeading;
            public int TmAveCharWidth;
            public int TmMaxCharWidth;
            public int TmWeight;
            public int TmOverhang;
            public int TmDigitizedAspectX;
            public int TmDigitizedAspectY;
            public char TmFirstChar;
            public char TmLastChar;
            public char TmDefaultChar;
            public char TmBreakChar;
            public byte TmItalic;
            public byte TmUnderlined;
            public byte TmStruckOut;
            /// <summary>
            /// Typed as FontPitchFamily so the callback can store it in the table without a cast.
            /// </summary>
            public PrinterTextMeasurer.NativeGdi.FontPitchFamily TmPitchAndFamily;
            public byte TmCharSet;
            public uint NtmFlags;
            public uint NtmSizeEm;
            public uint NtmCellHeight;
            public uint NtmAvgWidth;
        }


        //typedef struct tagFONTSIGNATURE {
        //  DWORD fsUsb[4];
        //  DWORD fsCsb[2];
        //} FONTSIGNATURE;
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct FontSignature {

            /// <summary>
            /// The array sizes 4 and 2 match fsUsb and fsCsb.
            /// </summary>
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4 )]
            public int[] UnicodeRanges;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2 )]
            public int[] CodePageRanges;
        }


        //typedef struct {
        //  NEWTEXTMETRIC ntmTm;
        //  FONTSIGNATURE ntmFontSig;
        //} NEWTEXTMETRICEX;
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct NewTextMetricEx {

            /// <summary>
            /// Metric comes first, as in NEWTEXTMETRICEX; the callback reads only Metric.
            /// </summary>
            public PrinterTextMeasurer.NativeGdi.NewTextMetric Metric;
            public PrinterTextMeasurer.NativeGdi.FontSignature Signature;
        }
    }



    /// <summary>
    /// Holds the vertical metrics computed at creation and forwards width queries to its owner,
    /// with its fixed name and style and a size given per call. Ascent, Descent and Height can be
    /// changed after creation. The default ascent and descent keep the creation values until they
    /// are set explicitly.
    /// </summary>
    internal sealed class MeasuredFont : IFontMeasure {

        private readonly PrinterTextMeasurer owner;
        private readonly String fontName;
        private readonly FontStyle fontStyle;
        private float ascent;
        private float descent;
        private float height;
        private float defaultAscent;
        private float defaultDescent;

        internal MeasuredFont( PrinterTextMeasurer measurer, String name, FontStyle style, float ascentValue, float descentValue, float heightValue ) {

            owner = measurer;
            fontName = name;
            fontStyle = style;
            ascent = ascentValue;
            descent = descentValue;
            height = heightValue;
            defaultAscent = ascentValue;
            defaultDescent = descentValue;
        }


        /// <summary>
        /// The result depends on fontSize, not on the size used to compute Ascent and Descent.
        /// </summary>
        public float GetCharacterWidth( int codePoint, float fontSize ) {

            return owner.GetCharacterWidth( codePoint, fontName, fontSize, fontStyle );
        }


        public float GetStringWidth( string text, float fontSize ) {

            return owner.GetStringWidth( text, fontName, fontSize, fontStyle );
        }


        /// <summary>
        /// Setting Ascent leaves GetDefaultAscent unchanged, so the two can differ; Descent and its
        /// default behave the same way.
        /// </summary>
        public float Ascent {

            get {
                return ascent;
            }
            set {
                ascent = value;
            }
        }


        public float Descent {

            get {
                return descent;
            }
            set {
                descent = value;
            }
        }


        public float GetDefaultAscent() {

            return defaultAscent;
        }


        public void SetDefaultAscent( float value ) {

            defaultAscent = value;
        }


        public float GetDefaultDescent() {

            return defaultDescent;
        }


        public void SetDefaultDescent( float value ) {

            defaultDescent = value;
        }


        /// <summary>
        /// Starts as the line spacing from CreateMeasuredFont: ascent plus descent plus external
        /// leading.
        /// </summary>
        public float Height {

            get {
                return height;
            }
            set {
                height = value;
            }
        }

    }
}

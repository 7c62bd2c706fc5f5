/*
 * Declares integer-backed enumerations for chart, drawing, layout, SVG, table and font settings,
 * plus the interfaces that other parts of the program implement. None of these types holds state
 * or contains method bodies, so all behaviour comes from the implementing classes. Some enums give
 * two names one value, some leave gaps or start away from zero, and one is a bit-flag set. Code
 * that stores, casts or validates these values must therefore compare them by number and must not
 * assume a contiguous range. Several enums name the same concepts with different numbers, so
 * converting between them needs an explicit mapping rather than a cast.
 */
using System;
using System.Drawing;
/// <summary>
/// None is zero, so an unset field of this type reads as None. The three values rise in order.
/// </summary>
internal enum DisplayScope : int {
	None = 0,
	Small = 1,
	All = 2,
}
/// <summary>
/// Numbering starts with None at 0, so the curve kinds begin at 1. RegressionType numbers the same
/// kinds from 0, so a cast shifts the meaning: TrendlineType.Linear (2) cast to RegressionType
/// gives Logarithmic.
/// </summary>
internal enum TrendlineType : int {
	None = 0,
	Exponential = 1,
	Linear = 2,
	Logarithmic = 3,
	Power = 4,
}
/// <summary>
/// Automatic is zero and is the value an uninitialised field takes.
/// </summary>
internal enum VerticalAlignment : int {
	Automatic = 0,
	Top = 1,
	Center = 2,
	Baseline = 3,
	Bottom = 4,
}
/// <summary>
/// Cuboid is zero, so a field never assigned reads as Cuboid, not as an absent shape.
/// </summary>
internal enum Shape3DType : int {
	Cuboid = 0,
	Cone = 1,
	Cylinder = 2,
	Pyramid = 3,
}
/// <summary>
/// Only 0 and 1 are named. Any other integer cast to this type is held without error but matches
/// neither member.
/// </summary>
internal enum SeriesOrientation : int {
	Columns = 0,
	Rows = 1,
}
/// <summary>
/// Values run from 0 to 15 with no gaps, so a bounds check of 0..15 is enough to tell whether an
/// integer names a member.
/// </summary>
internal enum MarkerSymbol : int { /// <summary>
		/// No symbol. 
		/// </summary>
		None = 0,

		/// <summary>
		/// Square marker. 
		/// </summary>
		Square = 1,

		/// <summary>
		/// Diamond marker. 
		/// </summary>
		Diamond = 2,

		/// <summary>
		/// Down arrow marker. 
		/// </summary>
		ArrowDown = 3,

		/// <summary>
		/// Up arrow marker. 
		/// </summary>
		ArrowUp = 4,

		/// <summary>
		/// Right arrow marker. 
		/// </summary>
		ArrowRight = 5,

		/// <summary>
		/// Left arrow marker. 
		/// </summary>
		ArrowLeft = 6,

		/// <summary>
		/// Bow tie marker. 
		/// </summary>
		BowTie = 7,

		/// <summary>
		/// Hourglass marker. 
		/// </summary>
		Hourglass = 8,

		/// <summary>
		/// Circle marker. 
		/// </summary>
		Circle = 9,

		/// <summary>
		/// Star marker. 
		/// </summary>
		Star = 10,

		/// <summary>
		/// Dot marker. 
		/// </summary>
		Dot = 11,

		/// <summary>
		/// Plus sign marker. 
		/// </summary>
		Plus = 12,

		/// <summary>
		/// Asterisk marker. 
		/// </summary>
		Asterisk = 13,

		/// <summary>
		/// Horizontal bar marker. 
		/// </summary>
		HorizontalBar = 14,

		/// <summary>
		/// Vertical bar marker. 
		/// </summary>
		VerticalBar = 15,
	}
/// <summary>
/// None is zero, so the default of this type means no bullet.
/// </summary>
internal enum BulletKind : int {
	None = 0,
	Automatic = 1,
	NamedSymbol = 2,
	Image = 3,
}
/// <summary>
/// ShapeFillType also has members named Shape and Drawing, but at 3 and 4, so a numeric cast
/// between the two enums does not keep these names.
/// </summary>
internal enum AnchorMode2 : int {
	Absolute = 0,
	Shape = 1,
	Drawing = 2,
}
/// <summary>
/// XY is zero and is the default plane.
/// </summary>
internal enum PlaneOrientation : int {
	XY = 0,
	ZX = 1,
	YZ = 2,
}
/// <summary>
/// Textures occupy 0 through 23, hatch-style patterns occupy 196 through 243, and Custom is 255.
/// The pattern values are interleaved in declaration order: Percent5 is 196 and Percent50 is 197.
/// Enum.GetValues returns members in numeric order, so listing them will not follow the order
/// written here.
/// </summary>
internal enum FillPattern : int {
	BlueTissuePaper = 16,
	Bouquet = 19,
	BrownMarble = 10,
	Canvas = 1,
	Cork = 20,
	Denim = 2,
	FishFossil = 6,
	Granite = 11,
	GreenMarble = 8,
	MediumWood = 23,
	Newsprint = 12,
	Oak = 22,
	PaperBag = 5,
	Papyrus = 0,
	Parchment = 14,
	PinkTissuePaper = 17,
	PurpleMesh = 18,
	RecycledPaper = 13,
	Sand = 7,
	Stationery = 15,
	Walnut = 21,
	WaterDroplets = 4,
	WhiteMarble = 9,
	WovenMat = 3,
	Percent5 = 196,
	Percent10 = 204,
	Percent20 = 212,
	Percent25 = 220,
	Percent30 = 228,
	Percent40 = 236,
	Percent50 = 197,
	Percent60 = 205,
	Percent70 = 213,
	Percent75 = 221,
	Percent80 = 229,
	Percent90 = 237,
	LightDownwardDiagonal = 198,
	LightUpwardDiagonal = 206,
	DarkDownwardDiagonal = 214,
	DarkUpwardDiagonal = 222,
	WideDownwardDiagonal = 230,
	WideUpwardDiagonal = 238,
	LightVertical = 199,
	LightHorizontal = 207,
	NarrowVertical = 215,
	NarrowHorizontal = 223,
	DarkVertical = 231,
	DarkHorizontal = 239,
	DashedDownwardDiagonal = 200,
	DashedUpwardDiagonal = 208,
	DashedHorizontal = 216,
	DashedVertical = 224,
	SmallConfetti = 232,
	LargeConfetti = 240,
	ZigZag = 201,
	Wave = 209,
	DiagonalBrick = 217,
	HorizontalBrick = 225,
	Weave = 233,
	Plaid = 241,
	Divot = 202,
	DottedGrid = 210,
	DottedDiamond = 218,
	Shingle = 226,
	Trellis = 234,
	Sphere = 242,
	SmallGrid = 203,
	LargeGrid = 211,
	SmallCheckerBoard = 219,
	LargeCheckerBoard = 227,
	OutlinedDiamond = 235,
	SolidDiamond = 243,
	Custom = 255,
}
/// <summary>
/// Values 4 and 5 are unused and Custom jumps to 99, so a range check over 0..15 would accept
/// unnamed values.
/// </summary>
internal enum CursorType : int {
	Default = 0,
	Arrow = 1,
	Cross = 2,
	IBeam = 3,
	SizeNESW = 6,
	SizeNS = 7,
	SizeNWSE = 8,
	SizeWE = 9,
	UpArrow = 10,
	HourGlass = 11,
	NoDrop = 12,
	AppStarting = 13,
	Help = 14,
	SizeAll = 15,
	Custom = 99,
}
/// <summary>
/// The numbering differs from PictureEffect for similar names: Blur is 6 here and 8 there, and the
/// bilevel effect is 1 here and 7 there. Moving a value between the two types needs a name-based
/// mapping.
/// </summary>
internal enum ImageEffectType : int {
	UnsupportedEffect = 0,
	BiLevelEffect = 1,
	ColorChangeEffect = 2,
	GrayScaleEffect = 3,
	Duotone = 4,
	LuminanceEffect = 5,
	Blur = 6,
	AlphaModulateFixedEffect = 7,
}
/// <summary>
/// Filled is zero and is therefore the default display type.
/// </summary>
internal enum SeriesDisplayType : int {
	Filled = 0,
	Marker = 1,
	Standard = 2,
}
/// <summary>
/// Area is zero, so sizes are based on area unless Width is set.
/// </summary>
internal enum SizeBasis : int {
	Area = 0,
	Width = 1,
}
/// <summary>
/// None sits at 3 rather than 0, so an uninitialised value means Line, not an absence of lines.
/// </summary>
internal enum LineChartType : int {
	Line = 0,
	LineMarker = 1,
	Marker = 2,
	None = 3,
	Smooth = 4,
	SmoothMarker = 5,
}
/// <summary>
/// Auto is zero, so an unassigned scale mode reads as Auto.
/// </summary>
internal enum ScaleMode : int {
	Auto = 0,
	Custom = 1,
	Percentage = 2,
	Position = 3,
	Value = 4,
}
/// <summary>
/// Default shares the value 2 with Italic, so the two names compare equal and converting 2 to text
/// may print either name. BoldItalic is 3, which equals Bold | Italic numerically, although the
/// type is not marked as flags.
/// </summary>
internal enum FontStyleOption : int {
	Plain = 0,
	Bold = 1,
	Italic = 2,
	BoldItalic = 3,
	Default = 2,
}
/// <summary>
/// Default is an alias of Top (both 0), so assigning Default and assigning Top store the same
/// value.
/// </summary>
internal enum CaptionPosition : int {
	Top = 0,
	Bottom = 1,
	Default = 0,
}
/// <summary>
/// Each Use bit sits exactly 16 bits above its companion. Background is 1 and UseBackground is
/// 65536 (1 &lt;&lt; 16); PolicyLabel is 512 (1 &lt;&lt; 9) and UsePolicyLabel is 1 &lt;&lt; 25.
/// DeleteAttachedObject (2) has no companion Use bit. Combine members with bitwise OR and test them
/// with AND.
/// </summary>
[System.Flags]
internal enum ShapeBehaviorFlags : int {
	Background = 1,
	DeleteAttachedObject = 2,
	Initiator = 4,
	LockShapeType = 8,
	PreferRelativeResize = 16,
	OleIcon = 32,
	FlipVOverride = 64,
	FlipHOverride = 128,
	PolicyBarcode = 256,
	PolicyLabel = 512,
	UseBackground = 65536,
	UseInitiator = 262144,
	UseLockShapeType = 524288,
	UsePreferRelativeResize = 1048576,
	UseOleIcon = 2097152,
	UseFlipVOverride = 4194304,
	UseFlipHOverride = 8388608,
	UsePolicyBarcode = 16777216,
	UsePolicyLabel = 33554432,
}
/// <summary>
/// This enum numbers tick-label placements on its own and does not line up numerically with
/// TickLabelPosition.
/// </summary>
internal enum TickLabelPosition2 : int {
	AtLabelsAndAxis = 0,
	AtLabels = 1,
	AtAxis = 2,
}
/// <summary>
/// Ignore is zero and therefore the default handling for empty cells.
/// </summary>
internal enum EmptyCellBehavior : int {
	Ignore = 0,
	LeaveGap = 1,
	UseZero = 2,
}
/// <summary>
/// Darken is zero, so a blend mode left unset reads as Darken.
/// </summary>
internal enum BlendMode : int {
	Darken = 0,
	Lighten = 1,
	Multiply = 2,
	Overlay = 3,
	Screen = 4,
}
/// <summary>
/// Default aliases Page (value 1). Margin, Page, InsideMargin and OutsideMargin have the same
/// numbers as in HorizontalRelativeTo, but TopMargin (2) and BottomMargin (3) line up with
/// LeftMargin and RightMargin there.
/// </summary>
internal enum VerticalRelativeTo : int {
	Margin = 0,
	Page = 1,
	TopMargin = 2,
	BottomMargin = 3,
	InsideMargin = 4,
	OutsideMargin = 5,
	Default = 1,
}
/// <summary>
/// Default is also 1 here, the same as Page, so the two names cannot be told apart once stored.
/// </summary>
internal enum HorizontalRelativeTo : int {
	Margin = 0,
	Page = 1,
	LeftMargin = 2,
	RightMargin = 3,
	InsideMargin = 4,
	OutsideMargin = 5,
	Default = 1,
}
/// <summary>
/// No member has the value 0, so default(ActionKind) is an unnamed value. The named "no action"
/// value is -1.
/// </summary>
internal enum ActionKind : int {
	None = -1,
	JavaScript = 4,
}
/// <summary>
/// Offset is zero and is the value a new field holds.
/// </summary>
internal enum ShapeFillType : int {
	Offset = 0,
	Double = 1,
	Rich = 2,
	Shape = 3,
	Drawing = 4,
	EmbossOrEngrave = 5,
}
/// <summary>
/// The values are large and non-contiguous, so neither a range check nor an ordering comparison can
/// validate them. Use Enum.IsDefined or match the members explicitly.
/// </summary>
internal enum LabelPosition2 : int {
	LeftTop = 131072,
	LeftCenter = 327683,
	LeftBottom = 524294,
	RightTop = 2,
	RightCenter = 196613,
	RightBottom = 393224,
	AboveLeft = 393216,
	AboveCenter = 458753,
	AboveRight = 524290,
	BelowLeft = 6,
	BelowCenter = 65543,
	BelowRight = 131080,
	Center = 262148,
}
/// <summary>
/// Never is zero, so an unset mode means never shown.
/// </summary>
internal enum AutoShowMode : int {
	Never = 0,
	Focus = 1,
	Always = 2,
}
/// <summary>
/// ScrollBarsBoth (3) equals ScrollBarsHorizontal | ScrollBarsVertical numerically, although the
/// type is not marked as flags.
/// </summary>
internal enum ScrollBarMode : int {
	ScrollBarsNone = 0,
	ScrollBarsHorizontal = 1,
	ScrollBarsVertical = 2,
	ScrollBarsBoth = 3,
}
/// <summary>
/// The values run contiguously from 0 to 16, in alphabetical order of the names.
/// </summary>
internal enum PictureEffect : int {
	AlphaBiLevel = 0,
	AlphaCeiling = 1,
	AlphaFloor = 2,
	AlphaInverse = 3,
	AlphaModulate = 4,
	AlphaModulateFixed = 5,
	AlphaReplace = 6,
	BiLevel = 7,
	Blur = 8,
	ColorChange = 9,
	ColorReplace = 10,
	Duotone = 11,
	FillOverlay = 12,
	GrayScale = 13,
	HueSaturationLuminance = 14,
	Luminance = 15,
	Tint = 16,
}
/// <summary>
/// Values 4 and 5 are skipped and Bump is 6, so a check of 0..3 would reject Bump.
/// </summary>
internal enum BorderStyle3D : int {
	Flat = 0,
	Raised = 1,
	Sunken = 2,
	Etched = 3,
	Bump = 6,
}
/// <summary>
/// Default is zero and is distinct from the three explicit grid modes.
/// </summary>
internal enum TextGridMode : int {
	Default = 0,
	LinesAndChars = 1,
	Lines = 2,
	SnapToChars = 3,
}
/// <summary>
/// Numbering starts at 1, so default(MapMode) is 0 and matches neither member.
/// </summary>
internal enum MapMode : int {
	Alternate = 1,
	Winding = 2,
}
/// <summary>
/// Exponential is 0 here, unlike in TrendlineType, and MovingAverage and Polynomial have no
/// counterpart there.
/// </summary>
internal enum RegressionType : int {
	Exponential = 0,
	Linear = 1,
	Logarithmic = 2,
	MovingAverage = 3,
	Polynomial = 4,
	Power = 5,
}
/// <summary>
/// AutoZero is zero, so an unset crossing reads as automatic.
/// </summary>
internal enum AxisCrossType : int {
	AutoZero = 0,
	Max = 1,
	Min = 2,
}
/// <summary>
/// None is 3, the last value, so the default of this type is Cross rather than no marks.
/// </summary>
internal enum TickMarkType : int {
	Cross = 0,
	Inside = 1,
	Outside = 2,
	None = 3,
}
/// <summary>
/// None is 3 and High is 0, so an uninitialised field places labels High.
/// </summary>
internal enum TickLabelPosition : int {
	High = 0,
	Low = 1,
	NextTo = 2,
	None = 3,
}
/// <summary>
/// Auto is zero and so is the default unit.
/// </summary>
internal enum TimeUnit : int {
	Auto = 0,
	Days = 1,
	Months = 2,
	Years = 3,
}
/// <summary>
/// Default is an alias of Automatic (both 1), while Color takes 0 and is what default(EntityKind)
/// yields.
/// </summary>
internal enum EntityKind : int {
	Color = 0,
	Automatic = 1,
	GrayScale = 2,
	LightGrayScale = 3,
	InverseGray = 4,
	GrayOutline = 5,
	BlackTextLine = 6,
	HighContrast = 7,
	Black = 8,
	White = 9,
	DontShow = 10,
	Default = 1,
}
/// <summary>
/// Values run contiguously from 0 to 61, with Unknown at 0 as the default, so a bounds check of
/// 0..61 validates a cast integer.
/// </summary>
internal enum SvgPresentationAttribute : int {
	Unknown = 0,
	Font = 1,
	FontFamily = 2,
	FontSize = 3,
	FontSizeAdjust = 4,
	FontStretch = 5,
	FontStyle = 6,
	FontVariant = 7,
	FontWeight = 8,
	Direction = 9,
	LetterSpacing = 10,
	TextDecoration = 11,
	UnicodeBidi = 12,
	WordSpacing = 13,
	Clip = 14,
	Color = 15,
	Cursor = 16,
	Display = 17,
	Overflow = 18,
	Visibility = 19,
	ClipPath = 20,
	ClipRule = 21,
	Mask = 22,
	Opacity = 23,
	EnableBackground = 24,
	Filter = 25,
	FloodColor = 26,
	FloodOpacity = 27,
	LightingColor = 28,
	StopColor = 29,
	StopOpacity = 30,
	PointerEvents = 31,
	ColorInterpolation = 32,
	ColorInterpolationFilters = 33,
	ColorProfile = 34,
	ColorRendering = 35,
	Fill = 36,
	FillOpacity = 37,
	FillRule = 38,
	ImageRendering = 39,
	Marker = 40,
	MarkerEnd = 41,
	MarkerMid = 42,
	MarkerStart = 43,
	ShapeRendering = 44,
	Stroke = 45,
	StrokeDasharray = 46,
	StrokeDashoffset = 47,
	StrokeLinecap = 48,
	StrokeLinejoin = 49,
	StrokeMiterlimit = 50,
	StrokeOpacity = 51,
	StrokeWidth = 52,
	TextRendering = 53,
	AlignmentBaseline = 54,
	BaselineShift = 55,
	DominantBaseline = 56,
	GlyphOrientationHorizontal = 57,
	GlyphOrientationVertical = 58,
	Kerning = 59,
	TextAnchor = 60,
	WritingMode = 61,
}
/// <summary>
/// None is 4, the last value. The default of this type is therefore Email, not None.
/// </summary>
internal enum OutputQuality : int {
	Email = 0,
	Screen = 1,
	Print = 2,
	HighQualityPrint = 3,
	None = 4,
}
/// <summary>
/// Values are contiguous from 0 (None) to 13 (WholeTable).
/// </summary>
internal enum TableConditionalRegion : int {
	None = 0,
	Band1Horz = 1,
	Band1Vert = 2,
	Band2Horz = 3,
	Band2Vert = 4,
	FirstCol = 5,
	FirstRow = 6,
	LastCol = 7,
	LastRow = 8,
	NECell = 9,
	NWCell = 10,
	SECell = 11,
	SWCell = 12,
	WholeTable = 13,
}
/// <summary>
/// Angle0 is 5, placed after Angle90, so the numeric order does not follow the size of the angle.
/// </summary>
internal enum AngleRestriction : int {
	Any = 0,
	Angle30 = 1,
	Angle45 = 2,
	Angle60 = 3,
	Angle90 = 4,
	Angle0 = 5,
}
/// <summary>
/// Default aliases None (0), so assigning either stores the same value.
/// </summary>
internal enum BorderApplyMode : int {
	None = 0,
	AllLines = 1,
	FirstAndLastLine = 2,
	FirstLineOnly = 3,
	LastLineOnly = 4,
	Default = 0,
}
/// <summary>
/// The interface has a single accessor that hands back the parent.
/// </summary>
internal interface IParentProvider {
	IParent GetParent();
}
internal interface IRunnable {
	void Run();
}
/// <summary>
/// Callers read and replace one MemberBinding through this get/set pair.
/// </summary>
internal interface IValueHolder {
	void SetValue(MemberBinding value);
	MemberBinding GetValue();
}
internal interface IResultProvider {
	StyleValueStore GetResult();
}
/// <summary>
/// Two members build new expressions under a parent by name; the other three reposition or replace
/// a typed value. Every member takes the same insert context.
/// </summary>
internal interface INodeInserter {
	IParsedExpression InsertWithChildren(IParsedExpression parent, string name, IParsedExpression[] children, IInsertContext context);
	IParsedExpression InsertAtPosition(IParsedExpression parent, string name, IInsertContext context);
	ITypedValue MoveBefore(ITypedValue value, IInsertContext context);
	ITypedValue MoveAfter(ITypedValue value, IInsertContext context);
	ITypedValue ReplaceNode(ITypedValue value, IInsertContext context);
}
/// <summary>
/// The two members are inverse lookups, from index to record and from record to index.
/// </summary>
internal interface IItemList {
	Record GetItemAt(int index);
	int IndexOfItem(Record item);
}
internal interface IValueParser {
	double ParseDouble(string text);
}
/// <summary>
/// The reader is passed in, so an implementation reads from the caller's current stream position
/// and advances it.
/// </summary>
internal interface IFlagReader {
	[AbstractMarker(true)]
	bool ReadFlag(RecordKind kind, RecordFlag flag, int length, System.IO.BinaryReader reader);
}
/// <summary>
/// Lookups are keyed either by an enum or by an integer index, and each kind of row information has
/// its own accessor.
/// </summary>
internal interface IRowProvider {
	string GetNameOf(RowNameKind kind);
	DashElement GetSpanInfo(ThemeColorSlot slot);
	Animation GetFirstRow(int index);
	Animation GetLastRow(int index);
	Physics GetColumnInfo(int index);
	Row2 GetBorderInfo(int index);
}
internal interface IBoundsProvider {
	System.Drawing.RectangleF GetBounds(Position position);
}
internal interface IInlineProvider {
	Aspose.Words.Inline GetInline();
	[AbstractMarker(true)]
	IRecordHandler GetMetadata();
}
internal interface IParagraphPredicate {
	bool Matches(Aspose.Words.Paragraph paragraph);
}
internal interface IDocumentTarget {
	RunProperties GetFirst();
	ParagraphBuilder GetSecond();
}
/// <summary>
/// Exposes the runtime type and two views of the held value, a processed one and a raw one.
/// </summary>
internal interface ITypedValue {
	System.Type GetValueType();
	object GetValue();
	object GetRawValue();
}
/// <summary>
/// OpenEntry needs a key parameter, while GetEntry and GetValue take none.
/// </summary>
internal interface IEntryHandler {
	ParseOptions GetEntry();
	object GetValue();
	IStreamSource OpenEntry(KeyParameter key);
}
internal interface IFilterTransform {
	[AbstractMarker(true)]
	ChartShapeGroup Transform(ChartShapeGroup group);
}
/// <summary>
/// Exposes the page index and paragraph alongside name-based and field-based lookups, plus a
/// read-only flag.
/// </summary>
internal interface IPageNumberSource {
	[AbstractMarker(true)]
	NodeRange LookupValue(string name);
	int GetPageIndex();
	[AbstractMarker(true)]
	bool OmitPageNumber { get; }
	Aspose.Words.Paragraph GetParagraph();
	[AbstractMarker(true)]
	string GetLabel();
	[AbstractMarker(true)]
	NodeRange GetFieldData();
}
/// <summary>
/// Mostly boolean queries about a field's state, plus accessors for its code, ranges, bookmark and
/// the start and end nodes.
/// </summary>
internal interface IFieldInfo {
	bool HasFieldResult();
	bool HasSeparator();
	bool IsNested();
	bool IsDirty();
	bool IsLocked();
	bool IsHidden();
	bool IsFormatted();
	string GetFieldCode();
	FieldRange GetResultRange();
	FieldRange GetFormatRange();
	string GetFieldType();
	[AbstractMarker(true)]
	Aspose.Words.Bookmark GetBookmark();
	int GetFieldIndex();
	int ApplyStyleIndex(Aspose.Words.Style style);
	Aspose.Words.Fields.FieldEnd End { get; }
	Aspose.Words.Fields.FieldStart Start { get; }
	bool IsEnabled();
}
internal interface INodeVisitor {
	[AbstractMarker(true)]
	void VisitNode(Aspose.Words.Node node);
}
/// <summary>
/// Keeps separate length and capacity values. Bytes are written one at a time or from a buffer
/// range, and Clear resets the contents.
/// </summary>
internal interface IByteBuffer {
	string ReadText();
	int GetLength();
	int GetCapacity();
	void WriteByte(byte value);
	void WriteBytes(byte[] buffer, int offset, int count);
	int ReadBytes(byte[] buffer, int offset);
	void Clear();
}
internal interface IAttributeLookup {
	object GetAttribute(int key);
}
/// <summary>
/// Attributes are keyed by integer. Direct, inherited and combined lookups are separate methods,
/// alongside set, remove and clear.
/// </summary>
internal interface IParaAttributeStore {
	int GetIndexOf(int key);
	object GetDirectParaAttr(int key);
	int GetCount();
	object FetchInheritedParaAttr(int key);
	object FetchParaAttr(int key);
	void SetParaAttr(int key, object value);
	void RemoveParaAttr(int key);
	void ClearParaAttrs();
}
/// <summary>
/// Both directions take a direction value plus an offset and count into the data, so only part of
/// an array can be processed.
/// </summary>
internal interface ICipher {
	byte[] Encrypt(CipherDirection direction, byte[] data, int offset, int count);
	byte[] Decrypt(CipherDirection direction, byte[] data, int offset, int count);
}
/// <summary>
/// Extends ITypedValue, so implementers must also supply the type, value and raw value accessors.
/// </summary>
internal interface IParsedExpression : ITypedValue {
	[AbstractMarker(true)]
	object GetTypedObject();
}
internal interface ITextTransformer {
	string TransformText(string text);
}
internal interface IPresetTextWarpProvider {
	string ResolveString(string name);
}
/// <summary>
/// Copies either a buffer range or a named item into a target stream, and returns an int to the
/// caller.
/// </summary>
internal interface IStreamCopier {
	int CopyBytesTo(byte[] buffer, int offset, int count, System.IO.Stream stream);
	int CopyRangeTo(byte[] buffer, int offset, int count, System.IO.Stream stream);
	int CopyNamedTo(string name, System.IO.Stream stream);
}
/// <summary>
/// Holds three adjustable values (current, default and minimum), each with its own get/set pair,
/// and two measurement methods that take a size.
/// </summary>
internal interface IFontMeasure {
	float GetValueAt(int index, float size);
	float GetValueFor(string text, float size);
	float GetCurrent();
	void SetCurrent(float value);
	float GetDefault();
	void SetDefault(float value);
	float GetMinimum();
	void SetMinimum(float value);
}
/// <summary>
/// Fonts are requested by name and System.Drawing.FontStyle; a shared font cache is also exposed.
/// </summary>
internal interface IFontSource {
	Font2 GetFont(string name, System.Drawing.FontStyle style);
	[AbstractMarker(true)]
	Font2 GetFontWithFlags(string name, System.Drawing.FontStyle style);
	FontCache GetFontCache();
}
internal interface IFileContent {
	string GetName();
	void SetName(string name);
	byte[] GetBytes();
	[AbstractMarker(true)]
	void SetBytes(byte[] bytes);
}
internal interface IPageMetrics {
	float GetWidth();
	float GetHeight();
	ShapeMetric GetUnit();
}
internal interface IDocumentBuilderHook {
	[AbstractMarker(true)]
	void ApplyTo(Aspose.Words.DocumentBuilder builder);
}
internal interface IExecutable {
	[AbstractMarker(true)]
	void Execute();
}
/// <summary>
/// Every line property has a get/set pair except the image data, which can only be read.
/// </summary>
internal interface ILineFormat {
	bool GetVisible();
	void SetVisible(bool visible);
	double GetWeight();
	void SetWeight(double weight);
	ColorValue GetColor();
	void SetColor(ColorValue color);
	ColorValue GetBackColor();
	void SetBackColor(ColorValue color);
	Aspose.Words.Drawing.DashStyle GetDashStyle();
	void SetDashStyle(Aspose.Words.Drawing.DashStyle dashStyle);
	Aspose.Words.Drawing.JoinStyle GetJoinStyle();
	void SetJoinStyle(Aspose.Words.Drawing.JoinStyle joinStyle);
	Aspose.Words.Drawing.EndCap GetEndCap();
	void SetEndCap(Aspose.Words.Drawing.EndCap endCap);
	Aspose.Words.Drawing.ShapeLineStyle GetLineStyle();
	void SetLineStyle(Aspose.Words.Drawing.ShapeLineStyle lineStyle);
	Aspose.Words.Drawing.ArrowType GetBeginArrow();
	void SetBeginArrow(Aspose.Words.Drawing.ArrowType arrowType);
	Aspose.Words.Drawing.ArrowType GetEndArrow();
	void SetEndArrow(Aspose.Words.Drawing.ArrowType arrowType);
	Aspose.Words.Drawing.ArrowWidth GetBeginArrowWidth();
	void SetBeginArrowWidth(Aspose.Words.Drawing.ArrowWidth arrowWidth);
	Aspose.Words.Drawing.ArrowLength GetBeginArrowLength();
	void SetBeginArrowLength(Aspose.Words.Drawing.ArrowLength arrowLength);
	Aspose.Words.Drawing.ArrowWidth GetEndArrowWidth();
	void SetEndArrowWidth(Aspose.Words.Drawing.ArrowWidth arrowWidth);
	Aspose.Words.Drawing.ArrowLength GetEndArrowLength();
	void SetEndArrowLength(Aspose.Words.Drawing.ArrowLength arrowLength);
	double GetTransparency();
	void SetTransparency(double transparency);
	byte[] GetImageData();
	SimpleFillType GetFillType();
	void SetFillType(SimpleFillType fillType);
}
internal interface IPropertyProvider {
	[AbstractMarker(true)]
	PropertyValue GetPropertyValue(PropertyKey key);
}
internal interface IIndexedStore {
	int GetIndexOfValue(object value, int index);
	void SetValueAt(object value, int index);
}
internal interface IDisposableHook {
	[AbstractMarker(true)]
	void OnDispose();
	object GetState();
}
/// <summary>
/// SetNext and GetNext let nodes be chained one after another, each carrying its own data.
/// </summary>
internal interface ITreeNode {
	void SetData(TreeNodeData data);
	ITreeNode GetNext();
	void SetNext(ITreeNode next);
}
internal interface IFontSetter {
	[AbstractMarker(true)]
	void ApplyFontName(Aspose.Words.Font font, string name, CharacterRange range);
	[AbstractMarker(true)]
	void ApplyBold(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyItalic(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyUnderline(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyStrike(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyDoubleStrike(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyShadow(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyOutline(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyEmboss(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyImprint(Aspose.Words.Font font);
	[AbstractMarker(true)]
	void ApplyHidden(Aspose.Words.Font font, bool hidden);
}
internal interface IStringProperty {
	string GetText();
	void SetText(string text);
	string GetAltText();
	void SetAltText(string text);
}
internal interface IDocumentHolder {
	IErrorSink GetLogger();
}
internal interface IContextProvider {
	KeyMaterial GetContextA();
	ContextInfo GetContextB();
	object GetContextState();
	void SetContextState(object state);
}
internal interface IStreamTransform {
	System.IO.Stream Encode(System.IO.Stream stream);
	System.IO.Stream Decode(System.IO.Stream stream);
}
/// <summary>
/// Combines lifecycle calls (Reset, Flush, Close) with writers for requests, headers and streams,
/// plus ReadStream and ToBytes.
/// </summary>
internal interface IStreamWriter {
	void Reset();
	void WriteTo(AccessRequest request);
	void Flush();
	void WriteStream(System.IO.Stream stream);
	void WriteItem(SessionRequest request);
	void Close();
	void WriteHeader(IIdentified header);
	void ReadStream(System.IO.Stream stream);
	byte[] ToBytes();
}
internal interface IVisitor2 {
	[AbstractMarker(true)]
	void Visit(VisitTarget target);
}
internal interface IPenSource {
	PenSourceKind GetKind();
	int GetValue();
	void SetValue(int value);
}
internal interface IShapeFormat {
	Animation GetParaStyle();
	void SetParaStyle(Animation style);
	Physics GetCharStyle();
	void SetCharStyle(Physics style);
	Audio GetTableStyle();
	void SetTableStyle(Audio style);
}
internal interface IAttributeSource {
	AttributeValue GetAttr(string name);
}
internal interface IAttributeSearch {
	AttributeMatch Find(string name, string value, bool ignoreCase);
	System.Collections.ArrayList ListAll();
}
/// <summary>
/// Both transform calls take an input range and an output offset, mirroring a block-cipher style of
/// use, and the block size is exposed separately.
/// </summary>
internal interface ICryptoTransform2 {
	int GetBlockSize();
	int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
	int GetOutputSize();
	int TransformFinal(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
}
/// <summary>
/// Extends IFontSource, so implementers must also supply GetFont, GetFontWithFlags and
/// GetFontCache.
/// </summary>
internal interface IFontProvider : IFontSource {
	[AbstractMarker(true)]
	FontMetrics CreateFont(string name, float size, System.Drawing.FontStyle style);
	[AbstractMarker(true)]
	FontMetrics CreateFontFull(string name, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle fallbackStyle, bool exact);
}
internal interface IDocumentContext {
	string Lookup(string name);
	[AbstractMarker(true)]
	void AttachNode(Aspose.Words.Node node);
	[AbstractMarker(true)]
	void AttachContext(ContextNode context);
	ShapeInfo GetShapeInfo(Aspose.Words.Drawing.ShapeBase shape);
	DocumentSettings GetSettings();
	string GetName();
	DocumentPackage GetPackage();
}
internal interface IRecordVisitor {
	[AbstractMarker(true)]
	void VisitRecord(RecordData record);
}
internal interface ICollectionProvider {
	System.Collections.ICollection GetCollection(ICollectionKey key);
}
/// <summary>
/// The three methods carry progressively more context: a message, then an added data object, then
/// details as well.
/// </summary>
internal interface IErrorSink {
	void LogMessage(MessageSeverity severity, MessageCategory category, string message);
	void LogMessageWithData(MessageSeverity severity, MessageCategory category, string message, object data);
	void LogMessageWithDetails(MessageSeverity severity, MessageCategory category, string message, object data, object details);
}
internal interface IStreamProducer {
	[AbstractMarker(true)]
	System.IO.MemoryStream RenderToStream(RenderRequest request);
}
/// <summary>
/// Shapes are looked up by name through several accessors, and entries are registered and looked up
/// under a name separately from shapes.
/// </summary>
internal interface IDocumentDirectory {
	Aspose.Words.DocumentBase GetBaseDocument();
	AttributeReader GetSettings();
	bool IsEnabled();
	void SetEnabled(bool enabled);
	[AbstractMarker(true)]
	ShapeData GetShapeData(string name);
	[AbstractMarker(true)]
	byte[] GetShapeBytes(string name);
	string GetShapeText(string name);
	[AbstractMarker(true)]
	bool HasShape(string name);
	void AddShape(Aspose.Words.Drawing.ShapeBase shape);
	void SetShape(string name, Aspose.Words.Drawing.ShapeBase shape);
	Aspose.Words.Drawing.ShapeBase GetShapeByName(string name);
	[AbstractMarker(true)]
	void ClearShapes();
	[AbstractMarker(true)]
	bool ContainsShape(Aspose.Words.Drawing.ShapeBase shape);
	void RegisterEntry(string name, ShapeProperties2 entry);
	ShapeProperties2 LookupEntry(string name);
}
internal interface IShapeFactory {
	[AbstractMarker(true)]
	Aspose.Words.Drawing.ShapeBase CreateShape(RunProperties properties);
}
internal interface IDocumentSource {
	Aspose.Words.Document GetDocument();
	[AbstractMarker(true)]
	string GetDescription(IDescriptionSource source, DescriptionContext context);
	string GetText();
	ChartFormat GetInfo();
	[AbstractMarker(true)]
	string[] GetFieldNames();
}
internal interface IEnumMapper {
	StyleNameKind MapName(string name);
	StyleNameMode MapValue(int value);
}
internal interface IPayloadWriter {
	void WriteTo(System.IO.Stream stream);
	object ReadPayload();
}
internal interface IStreamSource {
	System.IO.Stream OpenStream();
}
internal interface ILayoutSource {
	ILayoutInput GetLayoutIn();
	ILayoutRenderer GetRenderer();
	IPaginator GetPaginator();
	LayoutMetrics GetMetrics();
}
internal interface IRenderer2 {
	[AbstractMarker(true)]
	ChartPathShape ComputeLayout(ChartPathShape shape, PathPoint point, TransformMatrix transform, System.Drawing.RectangleF bounds);
	[AbstractMarker(true)]
	void ApplyLayout(BrushBase brush);
	[AbstractMarker(true)]
	void ApplyTextLayout(StrokeStyle stroke);
}
internal interface IScaler {
	PathPoint[] ScaleArray(PathPoint[] points, float scale);
}
/// <summary>
/// SetFlag takes the direction as a boolean together with the cipher parameters. Data is split into
/// segments that ValidateRange then checks in pairs.
/// </summary>
internal interface IDataCodec {
	string GetName();
	void SetFlag(bool forEncryption, ICipherParameters parameters);
	DataSegment[] SplitData(byte[] data);
	bool ValidateRange(byte[] data, DataSegment first, DataSegment second);
}
/// <summary>
/// Decrypt returns a bool and takes the expected bytes, so it reports whether the result matches
/// rather than returning data.
/// </summary>
internal interface ICipherFactory {
	byte[] Encrypt(KeyMaterial key, CipherAlgorithm algorithm, byte[] data);
	bool Decrypt(byte[] data, CipherAlgorithm algorithm, byte[] expected);
	ICipherEngine CreateEncryptor(KeyMaterial key, CipherAlgorithm algorithm);
	ICipherEngine CreateDecryptor(CipherAlgorithm algorithm);
	bool IsSupported(CipherAlgorithm algorithm);
}
/// <summary>
/// Reads from a caller-supplied reader at an offset and length. IBinarySaver is the matching
/// writer.
/// </summary>
internal interface IBinaryLoader {
	[AbstractMarker(true)]
	void ReadFrom(System.IO.BinaryReader reader, int offset, int length);
}
/// <summary>
/// Writes through a caller-supplied writer and is the counterpart of IBinaryLoader.
/// </summary>
internal interface IBinarySaver {
	[AbstractMarker(true)]
	void WriteTo(System.IO.BinaryWriter writer);
}

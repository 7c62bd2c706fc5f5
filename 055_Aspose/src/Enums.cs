/*
 * Declares internal enumerations with every member value written out, so the numbers themselves
 * are what gets stored and compared. All are int-backed except one uint set. Several are marked
 * [Flags] so their members can be combined with bitwise OR. Some give two names to one number, and
 * many leave gaps, so casting an arbitrary integer can produce a value with no name. The using
 * directive supplies FlagsAttribute.
 */
using System;

/// <summary>
/// Values run contiguously from 0 to 11, so Default is also what default(SizeUnit) and a
/// zero-initialised field hold.
/// </summary>
internal enum SizeUnit : int
{
	Default = 0,
	Emu = 1,
	Pixel = 2,
	ShapeFraction = 3,
	FixedAspect = 4,
	EmuFixedRatio = 5,
	PixelFixedRatio = 6,
	ShapeFractionFixedRatio = 7,
	FixedRatioEnlarge = 8,
	EmuFixedRatioBig = 9,
	PixelFixedRatioBig = 10,
	ShapeFractionFixedRatioBig = 11,
}

/// <summary>
/// Values follow the cycle Right, Down, Left, Up, so (value + 1) % 4 gives the next name and (value
/// + 2) % 4 the opposite one; for example Left (2) + 2 = 4, and 4 % 4 = 0 is Right.
/// </summary>
internal enum Direction : int
{
	Right = 0,
	Down = 1,
	Left = 2,
	Up = 3,
}

internal enum FillType : int
{
	Solid = 0,
	Pattern = 1,
	Texture = 2,
	Picture = 3,
	Shade = 4,
	ShadeCenter = 5,
	ShadeShape = 6,
	ShadeScale = 7,
	ShadeTitle = 8,
	Background = 9,
	ShadeUnscale = 10,
}

internal enum PathType : int
{
	Lines = 0,
	LinesClosed = 1,
	Curves = 2,
	CurvesClosed = 3,
	Complex = 4,
}

internal enum IntersectionMode : int
{
	Simple = 0,
	Intersection = 1,
}

/// <summary>
/// Each member is a single bit from 1 to 2048, twelve in all, so any subset fits in the low twelve
/// bits; Group | FlipH is 1 + 64 = 65, and (flags &amp; FlipV) != 0 tests one bit without touching
/// the rest.
/// </summary>
[Flags]
internal enum ShapeFlags : int
{
	Group = 1,
	Child = 2,
	Patriarch = 4,
	Deleted = 8,
	OleShape = 16,
	HasMaster = 32,
	FlipH = 64,
	FlipV = 128,
	Connector = 256,
	HasAnchor = 512,
	Background = 1024,
	HasSpt = 2048,
}

internal enum NumberSpacing : int
{
	Default = 0,
	Proportional = 1,
	Tabular = 2,
}

internal enum NumeralStyle : int
{
	Default = 0,
	Lining = 1,
	OldStyle = 2,
}

internal enum MeasureKind : int
{
	Exact = 0,
	Relative = 1,
}

internal enum EffectType : int
{
	FillOverlay = 0,
	InnerShadow = 1,
	PresetShadow = 2,
	SoftEdges = 3,
	Blur = 4,
	Glow = 5,
	OuterShadow = 6,
	Reflection = 7,
}

internal enum LabelPosition : int
{
	NearAxis = 0,
	NearAxisOtherSide = 1,
	OutsideEnd = 2,
	OutsideStart = 3,
}

internal enum ReadingOrder : int
{
	LeftToRight = 0,
	RightToLeft = 1,
}

/// <summary>
/// None is 0 and sets no bit, so Enum.HasFlag(None) is true for every value, and a test for no
/// flags has to compare the whole value with None.
/// </summary>
[Flags]
internal enum PictureColorFlags : int
{
	None = 0,
	Gamma = 1,
	Sigma = 2,
	Band = 4,
	OneColor = 8,
}

internal enum HorizontalAlignment2 : int
{
	Left = 0,
	Center = 1,
	Right = 2,
}

internal enum TextOverflowMode : int
{
	Overflow = 0,
	Clip = 1,
}

[Flags]
internal enum HeaderFooterKind : int
{
	None = 0,
	HeaderEven = 1,
	HeaderPrimary = 2,
	FooterEven = 4,
	FooterPrimary = 8,
	HeaderFirst = 16,
	FooterFirst = 32,
	/// <summary>
	/// All is the sum of the six single bits, 1 + 2 + 4 + 8 + 16 + 32 = 63, so it covers every kind
	/// only while there are exactly these six bits.
	/// </summary>
	All = 63,
}

internal enum EnabledState : int
{
	None = 0,
	Single = 1,
}

/// <summary>
/// Values are sparse, from 7 to 57, and 0 is not a member, so default(FormControlType) has no name;
/// Enum.IsDefined tells a listed code from any other integer.
/// </summary>
internal enum FormControlType : int
{
	Form = 7,
	Image = 12,
	Frame = 14,
	MorphData = 15,
	SpinButton = 16,
	CommandButton = 17,
	TabStrip = 18,
	Label = 21,
	TextBox = 23,
	ListBox = 24,
	ComboBox = 25,
	CheckBox = 26,
	OptionButton = 27,
	ToggleButton = 28,
	ScrollBar = 47,
	MultiPage = 57,
}

internal enum ChartElementType : int
{
	AxisTitle = 0,
	CategoryAxis = 1,
	ChartArea = 2,
	DataLabel = 3,
	DataLabelCallout = 4,
	DataPoint = 5,
	DataPoint3D = 6,
	DataPointLine = 7,
	DataPointMarker = 8,
	DataPointWireframe = 9,
	DataTable = 10,
	DownBar = 11,
	DropLine = 12,
	ErrorBar = 13,
	Floor = 14,
	GridlineMajor = 15,
	GridlineMinor = 16,
	HighLowLine = 17,
	LeaderLine = 18,
	Legend = 19,
	PlotArea = 20,
	PlotArea3D = 21,
	SeriesAxis = 22,
	SeriesLine = 23,
	Title = 24,
	TrendLine = 25,
	TrendlineLabel = 26,
	UpBar = 27,
	ValueAxis = 28,
	Wall = 29,
}

internal enum AxisPosition2 : int
{
	Bottom = 0,
	Left = 1,
	Right = 2,
	Top = 3,
}

internal enum ShapeTextAnchor : int
{
	FullRender = 0,
	Wireframe = 1,
	BoundingCube = 2,
}

/// <summary>
/// Codes sit in separate hundreds with gaps. The two ASIN members (113 and 504) and the two
/// build-number members (207 and 535) are distinct values, and their names include the number.
/// </summary>
internal enum MobiExthRecordType : int
{
	DRMServerID = 1,
	DRMCommerceID = 2,
	DRMEbookbaseBookID = 3,
	Author = 100,
	Publisher = 101,
	Imprint = 102,
	Description = 103,
	Isbn104 = 104,
	Subject = 105,
	PublishingDate = 106,
	Review = 107,
	Contributor = 108,
	Rights = 109,
	SubjectCode = 110,
	Type = 111,
	Source = 112,
	Asin113 = 113,
	VersionNumber = 114,
	Sample = 115,
	StartReading = 116,
	Adult = 117,
	RetailPrice = 118,
	RetailPriceCurrency = 119,
	KF8BoundaryOffset = 121,
	CountOfResources = 125,
	KF8coverURI = 129,
	Unknown131 = 131,
	DictionaryShortName = 200,
	CoverOffset = 201,
	ThumbOffset = 202,
	HasFakeCover = 203,
	CreatorSoftware = 204,
	CreatorMajorVersion = 205,
	CreatorMinorVersion = 206,
	CreatorBuildNumber207 = 207,
	Watermark = 208,
	TamperProofKeys = 209,
	FontSignature = 300,
	ClippingLimit = 401,
	PublisherLimit = 402,
	Unknown403 = 403,
	TtsFlag = 404,
	Unknown405 = 405,
	RentOrBorrowExpirationDate = 406,
	Unknown407 = 407,
	Unknown450 = 450,
	Unknown451 = 451,
	Unknown452 = 452,
	Unknown453 = 453,
	CdeType = 501,
	LastUpdateTime = 502,
	UpdateTitle = 503,
	Asin504 = 504,
	Language = 524,
	CreatorBuildNumber535 = 535,
	InMemory = 547,
}

/// <summary>
/// Values are sparse from 2 to 518 with none at 0, so a zero-initialised field matches no member.
/// </summary>
internal enum BookFormatType : int
{
	Mobipocket2 = 2,
	PalmDoc = 3,
	Audio = 4,
	Mobipocket232 = 232,
	KF8 = 248,
	News = 257,
	NewsFeed = 258,
	NewsMgasine = 259,
	PICS = 513,
	WORD = 514,
	XLS = 515,
	PPT = 516,
	TEXT = 517,
	HTML = 518,
}

internal enum DataLabelContent : int
{
	None = 0,
	Percentage = 1,
	Value = 2,
	ValueAndPercentage = 3,
}

internal enum ErrorBarSource : int
{
	None = 0,
	CellRange = 1,
	Constant = 2,
	ErrorMargin = 3,
	Percentage = 4,
	StandardDeviation = 5,
	StandardError = 6,
	Variance = 7,
}

internal enum TextVerticalAnchor : int
{
	Top = 0,
	Middle = 1,
	Bottom = 2,
	TopCentered = 3,
	MiddleCentered = 4,
	BottomCentered = 5,
	TopBaseline = 6,
	BottomBaseline = 7,
	TopCenteredBaseline = 8,
	BottomCenteredBaseline = 9,
}

internal enum SimpleFillType : int
{
	Solid = 0,
	Pattern = 1,
	Texture = 2,
	Picture = 3,
}

internal enum StoryType : int
{
	Main = 0,
	Footnote = 1,
	Header = 2,
	Comment = 3,
	Endnote = 4,
	Textbox = 5,
	HeaderTextBox = 6,
}

internal enum UpdatePhase : int
{
	MainLoop = 0,
	DeferredUpdateListener = 1,
	DeferredUpdateRef = 2,
	DeferredUpdateLayout = 3,
}

internal enum ColorShiftMode : int
{
	Darken = 0,
	DarkenLess = 1,
	Lighten = 2,
	LightenLess = 3,
}

/// <summary>
/// Numbering starts at 1, so default(FormFieldType) is 0, which no member names.
/// </summary>
internal enum FormFieldType : int
{
	Text = 1,
	List = 2,
	Combo = 3,
	CheckBox = 4,
	OptionButton = 5,
	Toggle = 6,
	DropList = 7,
}

internal enum Orientation : int
{
	Vertical = 0,
	Horizontal = 1,
}

/// <summary>
/// Default shares 0 with None, so the two compare equal, and Enum.ToString on 0 may return either
/// name.
/// </summary>
internal enum DiacriticMark : int
{
	None = 0,
	Dot = 1,
	CommaAbove = 2,
	CircleAbove = 3,
	DotBelow = 4,
	Default = 0,
}

/// <summary>
/// Each member is one bit of a uint. Enabled is 4, and the last two are 16384 (bit 14) and 32768
/// (bit 15), so every combination fits in 16 bits.
/// </summary>
[Flags]
internal enum PropertyFlags : uint
{
	Unused11 = 1u,
	Unused12 = 2u,
	Enabled = 4u,
	Unused21 = 8u,
	Unused22 = 16u,
	Unused23 = 32u,
	Unused24 = 64u,
	Unused25 = 128u,
	Unused26 = 256u,
	Unused27 = 512u,
	Unused28 = 1024u,
	Unused29 = 2048u,
	Unused2A = 4096u,
	Unused2B = 8192u,
	DesinkPersisted = 16384u,
	DontSaveClassTable = 32768u,
}

internal enum ParagraphFlag : int
{
	Top = 0,
	Center = 1,
	Baseline = 2,
	Bottom = 3,
	Auto = 4,
}

/// <summary>
/// Values skip 2, so Start, Line and Bezier are 0, 1 and 3; an integer 2 cast to this type has no
/// name.
/// </summary>
internal enum PathPointType : int
{
	PathPointTypeStart = 0,
	PathPointTypeLine = 1,
	PathPointTypeBezier = 3,
}

/// <summary>
/// Single-bit values 1, 2 and 8 with None as 0 combine by OR; DashMode | CloseSubpath is 9.
/// </summary>
[Flags]
internal enum PathPointFlags : int
{
	None = 0,
	PathPointTypeDashMode = 1,
	PathPointTypePathMarker = 2,
	PathPointTypeCloseSubpath = 8,
}

/// <summary>
/// Numbering starts at 1, so default(HashAlgorithm) is 0 and names no algorithm.
/// </summary>
internal enum HashAlgorithm : int
{
	MD5 = 1,
	Sha1 = 2,
	RipeMD160 = 3,
	DoubleSha = 4,
	MD2 = 5,
	Tiger192 = 6,
	Haval5pass160 = 7,
	Sha256 = 8,
	Sha384 = 9,
	Sha512 = 10,
	Sha224 = 11,
}

internal enum BarShape : int
{
	Bar = 0,
	Column = 1,
}

internal enum Geometry3DShape : int
{
	Box = 0,
	Cone = 1,
	ConeToMax = 2,
	Cylinder = 3,
	Pyramid = 4,
	PyramidToMax = 5,
	None = 6,
}

internal enum DataLabelPosition : int
{
	Default = 0,
	Bottom = 1,
	BestFit = 2,
	Center = 3,
	InsideBase = 4,
	InsideEnd = 5,
	Left = 6,
	OutsideEnd = 7,
	Right = 8,
	Top = 9,
}

internal enum CrossBetweenType : int
{
	Between = 0,
	MidpointOfCategory = 1,
}

/// <summary>
/// Values are not contiguous, so a stored number converts to a named member only for 0, 1, 2 or
/// 17480.
/// </summary>
internal enum CompressionType : int
{
	Unknown = 0,
	NoCompression = 1,
	PalmDoc = 2,
	HuffCdic = 17480,
}

/// <summary>
/// The low nine bits (1 to 256) hold settings, and each Use member is the matching setting shifted
/// left by 16. For example, NoLineDrawDash 1 pairs with 1 &lt;&lt; 16 = 65536, and
/// RecolorFillAsPicture 256 pairs with 256 &lt;&lt; 16 = 16777216.
/// </summary>
[Flags]
internal enum LineFlags : int
{
	NoLineDrawDash = 1,
	LineFillShape = 2,
	HitTestLine = 4,
	Line = 8,
	ArrowHeadsOk = 16,
	InsetPenOk = 32,
	InsetPen = 64,
	UseShapeAnchor = 128,
	RecolorFillAsPicture = 256,
	UseNoLineDrawDash = 65536,
	UseLineFillShape = 131072,
	UseHitTestLine = 262144,
	UseLine = 524288,
	UseArrowHeadsOk = 1048576,
	UseInsetPenOk = 2097152,
	UseInsetPen = 4194304,
	UseUseShapeAnchor = 8388608,
	UseRecolorFillAsPicture = 16777216,
}

internal enum SplineType : int
{
	None = 0,
	BSpline = 1,
	CubicSpline = 2,
}

internal enum BarGrouping : int
{
	SideBySide = 0,
	StaggerEven = 1,
	StaggerOdd = 2,
}

internal enum LabelPlacement : int
{
	Default = 0,
	AvoidOverlap = 1,
	Center = 2,
	Top = 3,
	TopRight = 4,
	Right = 5,
	BottomRight = 6,
	Bottom = 7,
	BottomLeft = 8,
	Left = 9,
	TopLeft = 10,
	Inside = 11,
	Outside = 12,
	NearOrigin = 13,
}

internal enum ShapeKind : int
{
	Shape = 0,
	ConnectorShape = 1,
	Picture = 2,
	GroupShape = 3,
	SpTree = 4,
	LockedCanvas = 5,
	Chart = 6,
	Diagram = 7,
	WordprocessingShape = 8,
	WordprocessingGroupShape = 9,
	WordprocessingCanvas = 10,
	ContentPart = 11,
	GraphicFrame = 12,
}

/// <summary>
/// Bits 1 and 4 are used and 2 is skipped, so Active | Imported is 5.
/// </summary>
[Flags]
internal enum ActivationState : int
{
	None = 0,
	Active = 1,
	Imported = 4,
}

internal enum ClipboardFormat : int
{
	Picture = 0,
	Bitmap = 1,
	Html = 2,
	Rtf = 3,
	Text = 4,
	Unicode = 5,
	/// <summary>
	/// Default shares 0 with Picture, so default(ClipboardFormat) compares equal to both names.
	/// </summary>
	Default = 0,
}

internal enum XmlNamespaceKind : int
{
	Relationships = 0,
	Main = 1,
	WmlBeta = 2,
	SchemaLibrary = 3,
	CustomXml = 4,
	DrawingML = 5,
	DrawingMLMain = 6,
	DrawingMLPicture = 7,
	DrawingMLDiagram = 8,
	DrawingMLChart = 9,
	DrawingMLLockedCanvas = 10,
	ActiveX = 11,
	DigitalSignature = 12,
	MicrosoftDigitalSignature = 13,
	MarkupCompatibility = 14,
	WordprocessingCanvas = 15,
	DrawingMLIso29500 = 16,
	WordprocessingGroup = 17,
	WordprocessingInk = 18,
	WordrocessingShape = 19,
	W14Markup = 20,
	W15Markup = 21,
	DrawingMLChartColorStyle = 22,
	DrawingMLChartStyle = 23,
	DrawingMLDiagram2008 = 24,
	DrawingMLChart2007 = 25,
	DrawingMLChartDrawing = 26,
	Math = 27,
}

internal enum ContentControlKind : int
{
	TextInput = 0,
	CheckBox = 1,
	DropDown = 2,
	/// <summary>
	/// Unknown sits at 255, apart from the contiguous 0 to 2, so new kinds numbered below 255 leave
	/// its value unchanged.
	/// </summary>
	Unknown = 255,
}

internal enum DisplayType : int
{
	Inline = 0,
	Block = 1,
	InlineBlock = 2,
	ListItem = 3,
	RunIn = 4,
	Table = 5,
	InlineTable = 6,
	TableCaption = 7,
	TableHeaderGroup = 8,
	TableColumnGroup = 9,
	TableColumn = 10,
	TableRowGroup = 11,
	TableRow = 12,
	TableCell = 13,
	TableFooterGroup = 14,
	None = 15,
}

internal enum DropCapMode : int
{
	FirstLetter = 0,
	Complete = 1,
	None = 2,
}

internal enum SeparatorKind : int
{
	Hyphen = 0,
	Period = 1,
	Colon = 2,
	EmDash = 3,
	EnDash = 4,
}

internal enum CharacterRange : int
{
	Other = 0,
	FarEast = 1,
	ComplexScript = 2,
	Ascii = 3,
}

internal enum ChartPlacement : int
{
	Clustered = 0,
	PercentStacked = 1,
	Stacked = 2,
	Standard = 3,
}

internal enum LabelAlignment : int
{
	Default = 0,
	Center = 1,
	Left = 2,
	Right = 3,
}

internal enum ChartKind : int
{
	Bar = 0,
	Pie = 1,
}

internal enum VerticalAlignment2 : int
{
	Top = 0,
	Bottom = 1,
	/// <summary>
	/// Default is an alias of Bottom (1), while default(VerticalAlignment2) is 0, which is Top, so
	/// the member named Default and the language default differ.
	/// </summary>
	Default = 1,
}

internal enum MathVariant : int
{
	Roman = 0,
	Script = 1,
	Fraktur = 2,
	DoubleStruck = 3,
	SansSerif = 4,
	Monospace = 5,
	/// <summary>
	/// Default shares 0 with Roman, so an unset value reads as Roman under either name.
	/// </summary>
	Default = 0,
}

internal enum LineSpacingRule : int
{
	Single = 0,
	OneAndHalf = 1,
	Double = 2,
	Exactly = 3,
	Multiple = 4,
	/// <summary>
	/// Default shares 0 with Single, so a zero-initialised value compares equal to both.
	/// </summary>
	Default = 0,
}

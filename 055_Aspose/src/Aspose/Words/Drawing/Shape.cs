/*
 * Models a drawing shape node in the document tree, combining a shape core reached through
 * method_147 and method_149 with a keyed attribute store read through FetchShapeAttr and
 * GetDirectShapeAttr. Formatting objects such as Stroke, Fill, TextBox, ImageData, SignatureLine
 * and the chart container are built on first access, cached in private fields and bound to this
 * shape; CloneCore clears them so a copy builds its own. Most internal getters read a single
 * numeric attribute key and cast it to the expected type. CanAcceptChild decides which children
 * fit, from the markup language and the shape kinds of parent and child. Static helpers build an
 * inline filled rectangle and an image shape rendered from a drawing source.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Saving;

namespace Aspose.Words.Drawing
{
	/// <summary>
	/// Represents a shape in a Microsoft Word document.
	/// </summary>
	public class Shape : ShapeBase, IShapeTextLayout
	{
		/// <summary>
		/// Initializes a new instance of the Shape class.
		/// </summary>
		/// <remarks>
		/// Pass elements of <see cref="T:Aspose.Words.Drawing.ShapeType"/> enum as the shape type.
		/// The <c>shapeType</c> cannot be <see cref="F:Aspose.Words.Drawing.ShapeType.OleControl"/>,
		/// <see cref="F:Aspose.Words.Drawing.ShapeType.OleObject"/> or <see cref="F:Aspose.Words.Drawing.ShapeType.NotPrimitive"/>.
		/// </remarks>
		/// <param name="doc">Owner document.</param>
		/// <param name="shapeType">Shape type.</param>
		public Shape(DocumentBase doc, ShapeType shapeType) : this(doc, ShapeMarkupLanguage.Vml)
		{
			// Four types are rejected before method_47 runs, so a rejected shape never gets a type
			// applied; every other type is passed straight to method_47 on a VML shape.
			if (shapeType == ShapeType.OleControl || shapeType == ShapeType.OleObject || shapeType == ShapeType.NotPrimitive || shapeType == ShapeType.CustomShape)
			{
				throw new NotSupportedException("Cannot create shapes of this type.");
			}
			method_47(shapeType);
		}

		internal Shape(DocumentBase doc) : this(doc, ShapeMarkupLanguage.Vml)
		{
		}

		internal Shape(DocumentBase doc, ShapeMarkupLanguage markupLanguage) : base(doc, markupLanguage)
		{
		}

		/// <summary>
		/// AcceptStart and AcceptEnd below send the visitor to its shape start and end callbacks
		/// and pass back the VisitorAction it returns.
		/// </summary>
		public override bool Accept(DocumentVisitor visitor)
		{
			return AcceptCore(visitor);
		}

		internal override VisitorAction AcceptStart(DocumentVisitor visitor)
		{
			return visitor.VisitShapeStart(this);
		}

		internal override VisitorAction AcceptEnd(DocumentVisitor visitor)
		{
			return visitor.VisitShapeEnd(this);
		}

		internal override Node CloneCore(bool isCloneChildren, ICloneContext context)
		{
			// The clone starts with nulls in the six cached wrapper fields, so its getters build
			// fresh wrappers bound to the clone instead of reusing wrappers made for the source
			// shape.
			Shape shape = (Shape)base.CloneCore(isCloneChildren, context);
			shape.stroke = null;
			shape.fill = null;
			shape.textBox = null;
			shape.signatureLine = null;
			shape.imageData = null;
			shape.chartContainer = null;
			return shape;
		}

		[SpecialName]
		internal override bool IsVerticalText()
		{
			// Inline shapes never report vertical text, whatever the text box flow is.
			if (IsInline)
			{
				return false;
			}
			if (!method_137())
			{
				return false;
			}
			// Reading TextBox creates and caches the TextBox wrapper if it doesn't exist yet. Only
			// the four flows listed count as vertical, and any other flow returns false.
			LayoutFlow layoutFlow = TextBox.LayoutFlow;
			return layoutFlow == LayoutFlow.Vertical || layoutFlow == LayoutFlow.BottomToTop || layoutFlow == LayoutFlow.TopToBottom || layoutFlow == LayoutFlow.TopToBottomIdeographic;
		}

		internal override bool CanAcceptChild(Node child)
		{
			// VML shapes accept exactly the nodes NodeTypeRules.smethod_8 accepts, whatever the
			// shape kind; the kind-based rules apply only to other markup.
			if (MarkupLanguage == ShapeMarkupLanguage.Vml)
			{
				return NodeTypeRules.smethod_8(child);
			}
			ShapeKind kind = method_147().vmethod_65();
			// A WordprocessingShape parent takes the same children as a VML shape. For any other
			// parent, and for children smethod_8 refuses, only Shape and GroupShape nodes pass the
			// check that follows.
			if (kind == ShapeKind.WordprocessingShape && NodeTypeRules.smethod_8(child))
			{
				return true;
			}
			if (child.NodeType != NodeType.Shape && child.NodeType != NodeType.GroupShape)
			{
				return false;
			}
			// This check returns false when the core is a ChartShapeCore whose kind is not Chart.
			// Other shapes go on to the canvas, group and graphic-frame branches below.
			if (method_147() is ChartShapeCore && kind != ShapeKind.Chart)
			{
				return false;
			}
			ShapeCore childCore = ((ShapeBase)child).method_147();
			// Each parent kind has its own list of allowed child kinds, checked in turn. For
			// example, a WordprocessingCanvas parent with a Picture child passes through
			// IsCanvasChildKind and IsGroupOrPicture and returns true.
			if (kind == ShapeKind.WordprocessingCanvas || kind == ShapeKind.WordprocessingGroupShape)
			{
				if (IsCanvasChildKind(childCore.vmethod_65()))
				{
					return true;
				}
			}
			if (kind == ShapeKind.LockedCanvas || kind == ShapeKind.GroupShape)
			{
				if (IsGroupChildKind(childCore.vmethod_65()))
				{
					return true;
				}
			}
			if (kind == ShapeKind.Chart && IsChartChildKind(childCore.vmethod_65()))
			{
				return true;
			}
			// A GraphicFrame takes only Chart or Diagram children, and a GraphicFrame child is
			// allowed under GroupShape and WordprocessingGroupShape parents.
			if (kind == ShapeKind.GraphicFrame && (childCore.vmethod_65() == ShapeKind.Chart || childCore.vmethod_65() == ShapeKind.Diagram))
			{
				return true;
			}
			if ((kind == ShapeKind.GroupShape || kind == ShapeKind.WordprocessingGroupShape) && childCore.vmethod_65() == ShapeKind.GraphicFrame)
			{
				return true;
			}
			return false;
		}

		private bool IsCanvasChildKind(ShapeKind kind)
		{
			return kind == ShapeKind.WordprocessingGroupShape || kind == ShapeKind.WordprocessingShape || IsGroupOrPicture(kind);
		}

		private bool IsGroupChildKind(ShapeKind kind)
		{
			return kind == ShapeKind.Group || kind == ShapeKind.ConnectorShape || kind == ShapeKind.WordprocessingShape || IsGroupOrPicture(kind);
		}

		/// <summary>
		/// Shared by the canvas, group and chart rules: GroupShape and Picture kinds are allowed
		/// under each of those parents.
		/// </summary>
		private bool IsGroupOrPicture(ShapeKind kind)
		{
			return kind == ShapeKind.GroupShape || kind == ShapeKind.Picture;
		}

		private bool IsChartChildKind(ShapeKind kind)
		{
			if (kind == ShapeKind.Shape || kind == ShapeKind.GraphicFrame || kind == ShapeKind.ConnectorShape)
			{
				return true;
			}
			return IsGroupOrPicture(kind);
		}

		internal static Shape CreateInlineRectangle(Document doc)
		{
			// Builds an inline, filled rectangle with no stroke and a height of 1.5. Its width
			// comes from the first section's PageSetup.method_7, so the document needs a first
			// section.
			Shape shape = new Shape(doc, ShapeType.Rectangle);
			shape.WrapType = WrapType.Inline;
			shape.Filled = true;
			shape.FillColor = FillFormat.class1017_0.method_0();
			shape.Stroked = false;
			shape.GetFillFormat().method_1(true);
			shape.GetFillFormat().method_5(true);
			shape.Height = 1.5;
			shape.method_50(doc.FirstSection.PageSetup.method_7());
			shape.GetFillFormat().method_9(100.0);
			return shape;
		}

		internal static Shape CreateFromRenderable(Document doc, DrawingSource source, double width, double height)
		{
			// Sets the shape size first, then renders the source at that size into PNG with
			// resolution 200 and stores the bytes as the shape's image.
			Shape shape = new Shape(doc, ShapeType.Image);
			shape.method_50(width);
			shape.method_51(height);
			ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFormat.Png);
			imageSaveOptions.Resolution = 200f;
			using (ImageRenderer renderer = ImageRenderService.smethod_1(source, new SizeF((float)width, (float)height), imageSaveOptions, doc.WarningCallback, doc.vmethod_13()))
			{
				using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
				{
					renderer.method_28(memoryStream);
					// The renderer leaves the stream positioned after the bytes it wrote.
					// Rewinding to 0 lets SetImage read the PNG from its start instead of finding
					// nothing left to read.
					memoryStream.Position = 0L;
					shape.ImageData.SetImage(memoryStream);
				}
			}
			return shape;
		}

		internal static bool HasFillOrImage(Shape shape)
		{
			// A null shape returns false. A DrawingML shape returns true even when it is neither
			// filled nor has an image.
			return shape != null && (shape.Filled || shape.HasImage || shape.MarkupLanguage == ShapeMarkupLanguage.Dml);
		}

		internal void ResetSizeToImage(bool useDefaultSize)
		{
			// Without an image the size is left as it is. With useDefaultSize, each dimension for
			// which AngleUtils.smethod_9 holds is set to ShapeBase.double_0 on its own.
			if (HasImage)
			{
				if (useDefaultSize)
				{
					if (AngleUtils.smethod_9(Width))
					{
						method_50(ShapeBase.double_0);
					}
					if (AngleUtils.smethod_9(Height))
					{
						method_51(ShapeBase.double_0);
					}
				}
				else if (HasNativeImageSize() && AngleUtils.smethod_9(Width) && AngleUtils.smethod_9(Height))
				{
					// The native image size in points is applied only when smethod_9 holds for
					// both dimensions, so a shape where only one dimension qualifies keeps its
					// size.
					method_50(ImageData.ImageSize.WidthPoints);
					method_51(ImageData.ImageSize.HeightPoints);
				}
			}
		}

		/// <summary>
		/// Returns <see cref="F:Aspose.Words.NodeType.Shape"/>.
		/// </summary>
		public override NodeType NodeType
		{
			get
			{
				return NodeType.Shape;
			}
		}

		/// <summary>
		/// StoryType.Textbox.
		/// </summary>
		public StoryType StoryType
		{
			get
			{
				return StoryType.Textbox;
			}
		}

		/// <summary>
		/// Determines whether this shape 3D extrusion effect is enabled.
		/// </summary>
		public bool ExtrusionEnabled
		{
			get
			{
				return method_149().vmethod_13();
			}
		}

		/// <summary>
		/// Determines whether this shape shadow effect is enabled.
		/// </summary>
		public bool ShadowEnabled
		{
			get
			{
				return method_149().vmethod_20();
			}
		}

		/// <summary>
		/// Gets a <see cref="T:Aspose.Words.Drawing.Stroke"/> object that represents the border around the shape.
		/// </summary>
		public Stroke Stroke
		{
			get
			{
				if (stroke == null)
				{
					// Created on first access and cached. Stroked, StrokeWeight and StrokeColor
					// all go through this getter, so reading any of them also creates the Stroke.
					stroke = new Stroke(this);
				}
				return stroke;
			}
		}

		/// <summary>
		/// Determines whether the perimeter of the shape is visible.
		/// </summary>
		public bool Stroked
		{
			get
			{
				return Stroke.On;
			}
			set
			{
				Stroke.On = value;
			}
		}

		/// <summary>
		/// Determines how thick the perimiter of the shape is.
		/// </summary>
		public double StrokeWeight
		{
			get
			{
				return Stroke.Weight;
			}
			set
			{
				Stroke.Weight = value;
			}
		}

		/// <summary>
		/// Specifies the color of the shape perimeter. Used when <see cref="P:Aspose.Words.Drawing.Shape.Stroked"/> is true.
		/// </summary>
		public Color StrokeColor
		{
			get
			{
				return Stroke.Color;
			}
			set
			{
				Stroke.Color = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="T:Aspose.Words.Drawing.Fill"/> object that represents the filling of the shape.
		/// </summary>
		public Fill Fill
		{
			get
			{
				if (fill == null)
				{
					// Created on first access and cached. Filled and FillColor go through this
					// getter too.
					fill = new Fill(this);
				}
				return fill;
			}
		}

		/// <summary>
		/// Determines whether the interior of this shape is filled (in VML) or fill setting is not applicable/inherited (in DrawingML).
		/// </summary>
		public bool Filled
		{
			get
			{
				return Fill.On;
			}
			set
			{
				Fill.On = value;
			}
		}

		/// <summary>
		/// Specifies the color of the interior of this shape.
		/// </summary>
		public Color FillColor
		{
			get
			{
				return Fill.Color;
			}
			set
			{
				Fill.Color = value;
			}
		}

		/// <summary>
		/// Returns True if this shape has an image.
		/// </summary>
		public bool HasImage
		{
			get
			{
				// CanHaveImage is tested first because ImageData returns null for shapes that
				// cannot have an image.
				return CanHaveImage && ImageData.HasImage;
			}
		}

		/// <summary>
		/// Provides access to the image data for the shape.
		/// </summary>
		public ImageData ImageData
		{
			get
			{
				if (!CanHaveImage)
				{
					return null;
				}
				if (imageData == null)
				{
					// The `as` cast hands ImageData a null document when the owner is some other
					// DocumentBase, not a Document.
					object document = Document;
					imageData = new ImageData(this, document as Document);
				}
				return imageData;
			}
		}

		/// <summary>
		/// Provides access to the OLE data of the shape.
		/// </summary>
		public OleFormat OleFormat
		{
			get
			{
				return method_149().vmethod_7();
			}
		}

		/// <summary>
		/// Allows to format and get the <see cref="T:Aspose.Words.Drawing.TextBox"/> that is contained inside a shape.
		/// </summary>
		public TextBox TextBox
		{
			get
			{
				if (textBox == null)
				{
					textBox = new TextBox(this);
				}
				return textBox;
			}
		}

		/// <summary>
		/// Provides access to the VML Textpath associated with the shape.
		/// </summary>
		public TextPath TextPath
		{
			get
			{
				return method_149().vmethod_12();
			}
		}

		/// <summary>
		/// Returns the first paragraph in the shape.
		/// </summary>
		public Paragraph FirstParagraph
		{
			get
			{
				// The false argument keeps the search to direct children. Index 0 picks the first
				// paragraph and -1 the last; without a matching paragraph the cast result is null.
				return (Paragraph)GetChild(NodeType.Paragraph, 0, false);
			}
		}

		/// <summary>
		/// Returns the last paragraph in the shape.
		/// </summary>
		public Paragraph LastParagraph
		{
			get
			{
				return (Paragraph)GetChild(NodeType.Paragraph, -1, false);
			}
		}

		internal string GetAlternativeText()
		{
			return (string)FetchShapeAttr(910);
		}

		internal void SetAlternativeText(string value)
		{
			// The value is passed to ArgumentChecker.smethod_1 before it is stored under the title
			// or alternative-text key.
			ArgumentChecker.smethod_1(value, "value");
			SetShapeAttr(910, value);
		}

		internal string GetTitle()
		{
			return (string)FetchShapeAttr(919);
		}

		internal void SetTitle(string value)
		{
			ArgumentChecker.smethod_1(value, "value");
			SetShapeAttr(919, value);
		}

		internal bool HasNativeImageSize()
		{
			// Checking CanHaveImage first avoids calling method_5 on the null that ImageData
			// returns for shapes without image support.
			return CanHaveImage && ImageData.method_5();
		}

		internal bool HasOleObject()
		{
			// Short-circuits, so OleFormat is not queried unless method_91 holds.
			return method_91() && OleFormat.method_6() != null;
		}

		/// <summary>
		/// Signature line.
		/// </summary>
		public SignatureLine SignatureLine
		{
			get
			{
				// No SignatureLine exists unless a direct value is stored under key 1983. Once one
				// exists, the wrapper is cached.
				if (GetDirectShapeAttr(1983) == null)
				{
					return null;
				}
				if (signatureLine == null)
				{
					signatureLine = new SignatureLine(this);
				}
				return signatureLine;
			}
		}

		internal FillFormat GetFillFormat()
		{
			return method_149().vmethod_29();
		}

		internal LayoutMode GetLayoutMode()
		{
			return method_115();
		}

		internal void SetLayoutMode(LayoutMode mode)
		{
			method_116(mode);
		}

		internal OleObjectType GetShapeKind()
		{
			// The order of checks matters: when method_91 holds, CannotBeCopied wins even if
			// method_90 also holds. Otherwise a method_90 shape is CanBeInserted or CanBeLinked
			// depending on OleFormat.IsLink, and all other shapes are CanBeEmbedded.
			if (method_91())
			{
				return OleObjectType.CannotBeCopied;
			}
			if (method_90())
			{
				if (!OleFormat.IsLink)
				{
					return OleObjectType.CanBeInserted;
				}
				return OleObjectType.CanBeLinked;
			}
			return OleObjectType.CanBeEmbedded;
		}

		internal PathSegment[] GetPaths()
		{
			return (PathSegment[])FetchShapeAttr(326);
		}

		internal FormulaPoint[] GetGuides()
		{
			return (FormulaPoint[])FetchShapeAttr(325);
		}

		internal ShapeOptions[] GetConnectors()
		{
			return (ShapeOptions[])FetchShapeAttr(342);
		}

		internal int GetAdjustValue(int index)
		{
			int adjustIndex = index;
			int attrKey;
			// Indexes 1 to 10 map to consecutive keys 327 to 336; for example, index 3 reads key
			// 329. Index 0, negative values and anything above 10 throw
			// ArgumentOutOfRangeException.
			switch (adjustIndex)
			{
			default:
				throw new ArgumentOutOfRangeException("index");
			case 1:
				attrKey = 327;
				break;
			case 2:
				attrKey = 328;
				break;
			case 3:
				attrKey = 329;
				break;
			case 4:
				attrKey = 330;
				break;
			case 5:
				attrKey = 331;
				break;
			case 6:
				attrKey = 332;
				break;
			case 7:
				attrKey = 333;
				break;
			case 8:
				attrKey = 334;
				break;
			case 9:
				attrKey = 335;
				break;
			case 10:
				attrKey = 336;
				break;
			}
			return (int)FetchShapeAttr(attrKey);
		}

		internal ColorValue GetBackColor()
		{
			object directShapeAttr = GetDirectShapeAttr(282);
			// A missing value or -1 falls back to ColorValue.class1017_141. Any other value gets
			// its top byte set to 0xFF, so a stored 0x00336699 becomes 0xFF336699.
			if (directShapeAttr != null && (int)directShapeAttr != -1)
			{
				return new ColorValue((int)directShapeAttr | -16777216);
			}
			return ColorValue.class1017_141;
		}

		internal float GetDisplayScale()
		{
			// The stored integer is converted by UnitConverter.smethod_49 and then narrowed to
			// float.
			return (float)UnitConverter.smethod_49((int)FetchShapeAttr(459));
		}

		internal int GetTopInset()
		{
			return (int)FetchShapeAttr(339);
		}

		internal void SetTopInset(int value)
		{
			SetShapeAttr(339, value);
		}

		internal int GetBottomInset()
		{
			return (int)FetchShapeAttr(340);
		}

		internal void SetBottomInset(int value)
		{
			SetShapeAttr(340, value);
		}

		internal bool GetHidden()
		{
			return (bool)FetchShapeAttr(190);
		}

		internal void SetHidden(bool value)
		{
			SetShapeAttr(190, value);
		}

		internal int GetZOrder()
		{
			return (int)FetchShapeAttr(516);
		}

		internal ColorValue GetShadowColor()
		{
			return ShapeAttrResolver.smethod_0((ColorValue)FetchShapeAttr(513), this);
		}

		internal ColorValue GetSecondaryShadowColor()
		{
			return ShapeAttrResolver.smethod_0((ColorValue)FetchShapeAttr(514), this);
		}

		internal int GetShadowOffsetX()
		{
			return (int)FetchShapeAttr(517);
		}

		internal int GetShadowOffsetY()
		{
			return (int)FetchShapeAttr(518);
		}

		internal int GetShadowScaleX()
		{
			return (int)FetchShapeAttr(519);
		}

		internal int GetShadowScaleY()
		{
			return (int)FetchShapeAttr(520);
		}

		internal int GetShadowSkewX()
		{
			return (int)FetchShapeAttr(521);
		}

		internal int GetShadowOriginX()
		{
			return (int)FetchShapeAttr(524);
		}

		internal int GetShadowOriginY()
		{
			return (int)FetchShapeAttr(523);
		}

		internal int GetShadowSkewY()
		{
			return (int)FetchShapeAttr(522);
		}

		internal int GetExtrusionX()
		{
			return (int)FetchShapeAttr(528);
		}

		internal int GetExtrusionY()
		{
			return (int)FetchShapeAttr(529);
		}

		internal int GetLightPositionX()
		{
			return (int)FetchShapeAttr(525);
		}

		internal int GetLightPositionY()
		{
			return (int)FetchShapeAttr(526);
		}

		internal ShapeFillType GetFillType()
		{
			return (ShapeFillType)FetchShapeAttr(512);
		}

		internal bool IsTextRotated()
		{
			return (bool)FetchShapeAttr(765);
		}

		internal int GetFillAngle()
		{
			return (int)FetchShapeAttr(720);
		}

		internal int GetFocusX()
		{
			return (int)FetchShapeAttr(644);
		}

		internal int GetFocusY()
		{
			return (int)FetchShapeAttr(645);
		}

		internal ColorValue GetStrokeBackColor()
		{
			return (ColorValue)FetchShapeAttr(647);
		}

		internal bool HasExtrusionEffect()
		{
			// Without either method_100 or method_101 there is no extrusion effect, whatever
			// ExtrusionEnabled reports.
			if (method_100() == null && method_101() == null)
			{
				return false;
			}
			return ExtrusionEnabled;
		}

		internal int GetCropLeft()
		{
			return (int)FetchShapeAttr(715);
		}

		internal int GetCropTop()
		{
			return (int)FetchShapeAttr(716);
		}

		internal int GetCropRight()
		{
			return (int)FetchShapeAttr(717);
		}

		internal int GetCropBottom()
		{
			return (int)FetchShapeAttr(718);
		}

		internal int GetCropMaxX()
		{
			return (int)FetchShapeAttr(719);
		}

		internal int GetWidthScale()
		{
			return (int)FetchShapeAttr(705);
		}

		internal int GetHeightScale()
		{
			return (int)FetchShapeAttr(704);
		}

		internal int GetOffsetLeft()
		{
			return (int)FetchShapeAttr(723);
		}

		internal int GetOffsetTop()
		{
			return (int)FetchShapeAttr(724);
		}

		internal int GetOffsetRight()
		{
			return (int)FetchShapeAttr(725);
		}

		internal int GetOffsetBottom()
		{
			return (int)FetchShapeAttr(726);
		}

		internal bool IsWrapPolygonEdited()
		{
			return (bool)FetchShapeAttr(766);
		}

		internal int GetShapePadLeft()
		{
			return (int)FetchShapeAttr(727);
		}

		internal int GetShapePadTop()
		{
			return (int)FetchShapeAttr(728);
		}

		internal int GetShapePadRight()
		{
			return (int)FetchShapeAttr(729);
		}

		internal int GetShapePadBottom()
		{
			return (int)FetchShapeAttr(730);
		}

		internal bool IsAspectLocked()
		{
			return (bool)FetchShapeAttr(767);
		}

		internal int GetSnapAngle()
		{
			return (int)FetchShapeAttr(722);
		}

		internal int GetStartArrowLength()
		{
			return (int)FetchShapeAttr(640);
		}

		internal int GetStartArrowWidth()
		{
			return (int)FetchShapeAttr(641);
		}

		internal bool IsTextRotatedFlag()
		{
			return (bool)FetchShapeAttr(701);
		}

		internal ShapeTextAnchor GetTextAnchor()
		{
			return (ShapeTextAnchor)FetchShapeAttr(713);
		}

		internal StyleFlags[] GetHandles()
		{
			return (StyleFlags[])FetchShapeAttr(341);
		}

		internal FourSideFlags[] GetPathBounds()
		{
			FourSideFlags[] array = (FourSideFlags[])FetchShapeAttr(343);
			// A stored non-empty array is returned as is. A null or empty value is replaced by a
			// single computed bounds entry, which is returned but not stored.
			if (array != null && array.Length != 0)
			{
				return array;
			}
			FourSideFlags bounds = new FourSideFlags();
			// Traced: with method_82 = 100, method_84 = 50, method_104 = 1100 and method_105 =
			// 850, the flags are left -100, right -50, top 1000 and bottom 800.
			bounds.LeftFlags = new FlagHolder(-method_82(), false);
			bounds.RightFlags = new FlagHolder(-method_84(), false);
			bounds.TopFlags = new FlagHolder(method_104() - method_82(), false);
			bounds.BottomFlags = new FlagHolder(method_105() - method_84(), false);
			FourSideFlags[] result = new FourSideFlags[]
			{
				bounds
			};
			return result;
		}

		internal void SetPathBounds(FourSideFlags[] bounds)
		{
			SetShapeAttr(343, bounds);
		}

		internal bool IsDecorative()
		{
			return (bool)FetchShapeAttr(442);
		}

		internal bool IsCustomGeometry()
		{
			return method_117();
		}

		TextBoxWrapMode IShapeTextLayout.imethod_0()
		{
			// Reading TextBox here creates the cached TextBox wrapper if it doesn't exist yet.
			return TextBox.TextBoxWrapMode;
		}

		LayoutFlow IShapeTextLayout.imethod_1()
		{
			return method_130();
		}

		/// <summary>
		/// Returns True if this Shape has a chart.
		/// </summary>
		public bool HasChart
		{
			get
			{
				// A shape without a core returns false rather than failing on the null.
				return method_147() != null && method_147().vmethod_65() == ShapeKind.Chart;
			}
		}

		internal ChartContainer GetChartData()
		{
			if (!HasChart)
			{
				// Callers must check HasChart first; for any other shape this throws.
				throw new InvalidOperationException("This Shape does not have a Chart.");
			}
			if (chartContainer == null)
			{
				// The core is cast to ChartContainer2 and wrapped once. The wrapper is cached
				// until CloneCore clears it on a copy.
				chartContainer = new ChartContainer((ChartContainer2)method_147());
			}
			return chartContainer;
		}

		/// <summary>
		/// Lazily built caches for the getters above, each tied to this shape. CloneCore resets all
		/// six to null on the copy.
		/// </summary>
		private Stroke stroke;
		private Fill fill;
		private TextBox textBox;
		private SignatureLine signatureLine;
		private ImageData imageData;
		private ChartContainer chartContainer;
	}
}

/*
 * Declares the internal interfaces that connect document parts, charts, rendering, styles,
 * collections, encoding and ciphers, plus one struct that pairs two records. Several of them point
 * at each other. IDocumentPartState returns an IDataBinder and an IPartData, and IFactoryResolver
 * builds an IPartData for an IPartContainer. IEncodedPayloadReader and IEncodedWriter both extend
 * IIdentified, whose identifiers IDataBinder binds and looks up. Chart interfaces build on
 * IChartAxisProvider and ChartFormat, and render steps and layout contexts form chains that
 * callers walk through Next and GetParent.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Drawing.Charts;
using Aspose.Words.Fields;
using Aspose.Words.Markup;
using Aspose.Words.Saving;

/// <summary>
/// State of one document part. SetOwnerContainer takes the same IPartContainer type that
/// IFactoryResolver.Resolve uses to produce the IPartData returned by GetDataBlock. The item and
/// status kinds are read as arrays but set one value at a time.
/// </summary>
internal interface IDocumentPartState
{
    void SetOwnerContainer(IPartContainer container);
    PartItemKind[] GetItemKinds();
    PartStatusKind[] GetStatusKinds();
    IDictionary GetProperties();
    void SetRawData(byte[] data);
    void SetItemKind(PartItemKind kind);
    void SetStatusKind(PartStatusKind kind);
    void SetEnabled(bool enabled);
    void SetProperties(IDictionary properties);
    IPartSettings GetSettingsBlock();
    IDataBinder GetCollectionState();
    IPartHandle GetPartHandle();
    IPartData GetDataBlock();
}

/// <summary>
/// Turns an encoded byte array back into a payload. Through IIdentified it also reports an
/// ItemIdentifier, the type that IDataBinder.Bind accepts.
/// </summary>
internal interface IEncodedPayloadReader : IIdentified
{
    byte[] ReadPayload(byte[] data);
}

/// <summary>
/// Exposes a Begin and End pair. The interface itself does not enforce that every Begin is matched
/// by an End.
/// </summary>
internal interface IDisposableToken
{
    void Begin();
    void End();
}

/// <summary>
/// Returns primary and secondary axes. IPrimaryChartAxisProvider extends this interface with a
/// single GetAxis.
/// </summary>
internal interface IChartAxisProvider
{
    ChartAxis GetPrimaryAxis();
    ChartAxis GetSecondaryAxis();
}

internal interface IMarkupLevelProvider
{
    MarkupLevel GetMarkupLevel();
}

/// <summary>
/// First and last items come back as IOrderedCollection, while the lookups by name or by
/// ClassificationKey return a single ClassifiedItem.
/// </summary>
internal interface IClassifiedCollection
{
    IOrderedCollection GetFirstItem();
    IOrderedCollection GetLastItem();
    ClassifiedItem FindByName(string name);
    ClassifiedItem FindByKey(ClassificationKey key);
}

internal interface IStyleApplier
{
    void ApplyStyles(StyleTarget target, StyleDefinition[] styles);
}

/// <summary>
/// Adds a typed read-only Value on top of the untyped IValueNode and IValueHolder contracts, so one
/// object can be used through any of the three.
/// </summary>
internal interface IValueSource<T> : IValueNode, IValueHolder
{
    T Value { get; }
}

/// <summary>
/// Finds a position by name inside a caller-supplied ArrayList rather than in the implementer's own
/// storage.
/// </summary>
internal interface ISortableCollection
{
    [AbstractMarker(true)]
    int IndexOfItem(ArrayList items, string name);
}

internal interface IItemValidator
{
    [AbstractMarker(true)]
    void ValidateItem(ChartItem item, ChartFormat format);
}

internal interface IVisitor
{
    void Visit(VisitedNode node);
}

/// <summary>
/// Get and set pairs for size, rotation, visibility, line format and raw image bytes. Fill format
/// can only be read and shadow format can only be written, while GetEffects returns an array of
/// ShapeReference.
/// </summary>
internal interface IShapeStyleSettings
{
    void SetImageData(byte[] data);
    ColorValue GetFillFormat();
    void SetLineFormat(ColorValue value);
    ColorValue GetLineFormat();
    void SetShadowFormat(ColorValue value);
    ShapeReference[] GetEffects();
    double GetWidth();
    void SetWidth(double width);
    double GetHeight();
    void SetHeight(double height);
    bool IsVisible();
    void SetVisible(bool visible);
    byte[] GetImageData();
    double GetRotation();
    void SetRotation(double rotation);
    Shape GetShape();
    void SetShape(Shape shape);
}

/// <summary>
/// One link in a rendering chain. Render draws with a fill, canvas and settings, and Next returns
/// the following IRenderStep for the caller to continue with.
/// </summary>
internal interface IRenderStep
{
    void Render(TextureFill fill, LayoutCanvas canvas, RenderSettings settings);
    IRenderStep Next();
}

/// <summary>
/// Enumerable point list that supports positional access through the indexer, Insert and GetCount,
/// as well as named subsets. GetRange narrows a named subset to start and count.
/// </summary>
internal interface IPointCollection : IEnumerable
{
    void Add(CollectionPoint point);
    void Insert(int index, CollectionPoint point);
    void Remove(CollectionPoint point);
    PointSubset GetByName(string name);
    PointSubset GetRange(string name, int start, int count);
    int GetCount();
    CollectionPoint this[int index] { get; }
}

/// <summary>
/// IBlockNode, IInlineNode and IIndexedNode each extend ITreeNode with one way of navigating. The
/// deep flag on GetChildAt chooses between two kinds of child lookup, and the interface does not
/// define either one.
/// </summary>
internal interface IBlockNode : ITreeNode
{
    ITreeNode GetParentBlock();
}

internal interface IInlineNode : ITreeNode
{
    ITreeNode GetParentInline();
}

internal interface IIndexedNode : ITreeNode
{
    int GetIndex();
    ITreeNode GetChildAt(int index, bool deep);
}

/// <summary>
/// Adds its own add, remove and query methods on top of ICollection. IsEmpty and IsSorted let
/// callers test state without enumerating.
/// </summary>
internal interface IOrderedCollection : ICollection, IEnumerable
{
    void AddItem(object item);
    void AddItems(IEnumerable items);
    void ClearItems();
    bool ContainsItem(object item);
    bool IsReadOnly();
    bool IsEmpty();
    bool IsSorted();
    void RemoveItem(object item);
    void RemoveItems(IEnumerable items);
}

internal interface IRenderContext
{
    ICanvas GetCanvas();
    IParsedExpression GetState();
}

/// <summary>
/// Maps a ColorValue to another ColorValue. GetInverse returns another ITransformer, and GetKind
/// reports which TransformKind the transformer is.
/// </summary>
internal interface ITransformer
{
    ColorValue Transform(ColorValue value);
    ITransformer GetInverse();
    TransformKind GetKind();
}

/// <summary>
/// Get and set pairs for paragraph-level settings. Each setter takes the same type its getter
/// returns, so a value read from one IStyleOptions can be assigned to another.
/// </summary>
internal interface IStyleOptions
{
    Position GetFont();
    void SetFont(Position value);
    EntityKind GetAlignment();
    void SetAlignment(EntityKind value);
    Inventory GetBorders();
    void SetBorders(Inventory value);
    Animation GetShading();
    void SetShading(Animation value);
    Physics GetSpacing();
    void SetSpacing(Physics value);
    Audio GetIndent();
    void SetIndent(Audio value);
    Script GetTabs();
    void SetTabs(Script value);
    Health GetFrame();
    void SetFrame(Health value);
    Stats GetPageSetup();
    void SetPageSetup(Stats value);
    ChartFormat GetLanguage();
    void SetLanguage(ChartFormat value);
}

internal interface IKindProvider
{
    ProvidedKind GetKind();
}

internal interface IIndexedItems
{
    IndexedItem GetItemAt(int index);
    void SetItemAt(int index, IndexedItem item);
}

/// <summary>
/// Chart coordinate space. ToPointClamped differs from ToPoint by its clamp flag. BeginLayout,
/// UpdateLayout and EndLayout are separate calls, while SetBounds and the getters expose position,
/// size and clip area as floats.
/// </summary>
internal interface IChartGeometry
{
    [AbstractMarker(true)]
    PointF ToPoint(float x, float y);
    [AbstractMarker(true)]
    PointF ToPointClamped(float x, float y, bool clamp);
    [AbstractMarker(true)]
    PointF[] GetPoints(ChartSeries series);
    int[] GetPointIndices(ChartSeries series);
    [AbstractMarker(true)]
    PointF GetCurrentPoint();
    void SetBounds(float x, float y, float width, float height);
    [AbstractMarker(true)]
    void BeginLayout();
    [AbstractMarker(true)]
    void UpdateLayout();
    [AbstractMarker(true)]
    void EndLayout();
    RectangleF GetBounds();
    RectangleF GetClipBounds();
    float GetX();
    float GetY();
    float GetWidth();
    float GetHeight();
    ChartLayoutKind GetAlignmentKind();
    bool IsReversed();
}

/// <summary>
/// Values keyed by int. GetValueAt and GetValueOrNull are both reads by key, GetValueOrNull by its
/// name returning null for a missing key, and GetSortedList exposes the backing SortedList.
/// </summary>
internal interface ISortedValueStore
{
    [AbstractMarker(true)]
    object GetValueAt(int key);
    object GetValueOrNull(int key);
    [AbstractMarker(true)]
    void SetValueAt(int key, object value);
    SortedList GetSortedList();
}

internal interface IRecordHandler
{
    [AbstractMarker(true)]
    void HandleRecord(NodeRange range);
}

internal interface IStartable
{
    void Start();
}

internal interface INamed
{
    string GetName();
}

internal interface IFactory
{
    CreatedObject Create(IDictionary parameters);
}

/// <summary>
/// Layout context linked upward through GetParent. Layout is given bounds, a canvas and a force
/// flag, and IsComplete reports whether laying out has finished.
/// </summary>
internal interface IChainedContext
{
    IChainedContext GetParent();
    LayoutResult Layout(RectangleF bounds, LayoutCanvas canvas, bool force);
    bool IsComplete();
}

/// <summary>
/// Path geometry with a stored offset. The offset can be set either as two doubles or as a PointF.
/// Resolve combines an ITransformer with a ChartPathShape to produce a brush.
/// </summary>
internal interface IPathSelector
{
    PointF HitTest(HitTestPoint point);
    double MeasureDistance(DistanceTarget target, bool absolute);
    void SetOffset(double x, double y);
    PointF GetOffset();
    void SetOffsetPoint(PointF point);
    ISegmentCollection GetSegments();
    [AbstractMarker(true)]
    StrokeStyle GetBounds();
    [AbstractMarker(true)]
    BrushBase Resolve(ITransformer transformer, ChartPathShape shape);
    double GetLength();
    double GetScale();
    bool IsClosed();
    void SetClosed(bool closed);
}

/// <summary>
/// Computes field output. GetResult returns a FieldResultInfo, GetValue returns a plain object, and
/// Update acts on the field directly.
/// </summary>
internal interface IFieldResultProvider
{
    [AbstractMarker(true)]
    FieldResultInfo GetResult(Field field);
    object GetValue(Field field);
    [AbstractMarker(true)]
    void Update(Field field);
}

internal interface IRecordFilter
{
    [AbstractMarker(true)]
    bool Accept(NodeRange range, PageLayout layout);
}

/// <summary>
/// Cipher contract with byte, whole-array and offset-length variants. The Into forms write to a
/// caller buffer at an offset and return an int, while GetOutputSize and GetOutputSizeForFinal let
/// callers size that buffer first. Initialize picks the direction and parameters, and Reset is a
/// separate call.
/// </summary>
internal interface ICipherTransform
{
    string GetAlgorithmName();
    void Initialize(bool forEncryption, ICipherParameters parameters);
    int GetInputBlockSize();
    int GetOutputSize(int inputLength);
    int GetOutputSizeForFinal(int inputLength);
    byte[] TransformByte(byte input);
    int TransformByteInto(byte input, byte[] output, int outputOffset);
    byte[] TransformBlock(byte[] input);
    byte[] TransformRange(byte[] input, int offset, int length);
    int TransformBlockInto(byte[] input, byte[] output, int outputOffset);
    int TransformRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset);
    byte[] GetFinalBlock();
    byte[] GetFinalBlockOf(byte[] input);
    byte[] GetFinalBlockRange(byte[] input, int offset, int length);
    int DecryptByte(byte[] output, int outputOffset);
    int DecryptBlockInto(byte[] input, byte[] output, int outputOffset);
    int DecryptRangeInto(byte[] input, int offset, int length, byte[] output, int outputOffset);
    void Reset();
}

/// <summary>
/// SetSource supplies the input. Read uses the same buffer, offset and count parameters as
/// Stream.Read.
/// </summary>
internal interface IStreamDecoder
{
    void SetSource(IStreamSource source);
    IDecodedOutput GetOutput();
    int Read(byte[] buffer, int offset, int count);
}

internal interface IRecordSink
{
    void Write(RecordEntry record);
    RecordBuffer GetRecordBuffer();
}

/// <summary>
/// Returns the items as an ArrayList together with an IAnimationTimeline cursor describing easing,
/// duration, delay, speed and three timeline points.
/// </summary>
internal interface IItemSource
{
    ArrayList GetItems();
    IAnimationTimeline GetCursor();
}

internal interface IReadableStreamSource : ITreeNode
{
    Stream GetStream();
}

internal interface IAnimationTimeline
{
    EasingKind GetEasing();
    double GetDuration();
    double GetDelay();
    double GetSpeed();
    ITimelinePoint GetStartPoint();
    ITimelinePoint GetEndPoint();
    ITimelinePoint GetControlPoint();
}

/// <summary>
/// Compute turns a GeometryInput into a DrawingSource. GetMetrics returns the IMeasureCalculator
/// that measures start and end positions of items.
/// </summary>
internal interface IGeometryProvider
{
    [AbstractMarker(true)]
    DrawingSource Compute(GeometryInput input);
    IMeasureCalculator GetMetrics();
    ColorValue GetMinBounds();
    ColorValue GetMaxBounds();
    FontMetrics GetOrigin();
}

internal interface IMeasureCalculator
{
    [AbstractMarker(true)]
    double MeasureStart(MeasuredItem item);
    [AbstractMarker(true)]
    double MeasureEnd(MeasuredItem item);
}

internal interface INamedNode : INodeItem
{
    string GetNodeName();
}

internal interface ITextSource
{
    TextKind GetTextKind();
    string GetText();
    bool IsEmpty();
}

internal interface ITextExtractor
{
    [AbstractMarker(true)]
    string ExtractText(Node node);
}

internal interface ISaveOptionsProvider
{
    [AbstractMarker(true)]
    SaveOutputParameters GetSaveOptions(SaveContext context);
}

internal interface IRangeVisitor
{
    void VisitRange(RangeItem range, int index, object state);
}

/// <summary>
/// Merge returns an IMergeable, while Assign returns nothing.
/// </summary>
internal interface IMergeable : IMergeTarget
{
    IMergeable Merge(IMergeable other);
    void Assign(IMergeable other);
}

/// <summary>
/// SetOwner attaches the provider to a ChartRenderContext. Overlay has both a display-mode getter
/// and a boolean pair, and IsVisibleTitle is a separate read-only flag.
/// </summary>
internal interface ITitleProvider
{
    void SetOwner(ChartRenderContext owner);
    ChartTitle GetTitle();
    void SetTitle(ChartTitle title);
    ChartDisplayMode GetOverlayKind();
    bool IsOverlay();
    void SetOverlay(bool overlay);
    bool IsVisibleTitle();
}

internal interface IOutputNode : ITreeNode
{
    ITreeNode GetOutput();
}

internal interface IDefaultValueProvider
{
    ChartFormat GetDefaultValue();
    void SetDefaultValue(ChartFormat value);
}

internal interface IEncodedWriter : IIdentified
{
    byte[] EncodePayload(PayloadData data);
}

internal interface IIdentified
{
    ItemIdentifier GetId();
}

/// <summary>
/// Bind takes an ItemIdentifier, and GetBinding looks up an IIdentified by IdentifierKey, the same
/// contract that the payload reader and writer implement.
/// </summary>
internal interface IDataBinder
{
    void Bind(ItemIdentifier id);
    IIdentified GetBinding(IdentifierKey key);
}

internal interface IFactoryResolver
{
    IPartData Resolve(IPartContainer container, PartFactoryKind kind, PartFormatKind format);
}

internal interface IPrimaryChartAxisProvider : IChartAxisProvider
{
    ChartAxis GetAxis();
}

internal interface ICharSource
{
    char[] GetChars();
}

internal interface IProvider
{
    ProviderInstance GetProvider();
}

/// <summary>
/// Named byte entries are accumulated. The length can be both read and set, and the result can be
/// taken as an array with GetBytes or streamed with WriteTo.
/// </summary>
internal interface IBufferedPayload
{
    int GetLength();
    void SetLength(int length);
    void AddEntry(string name, byte[] data);
    [AbstractMarker(true)]
    byte[] GetBytes();
    [AbstractMarker(true)]
    void WriteTo(Stream stream);
}

internal interface IStringResolver
{
    string Resolve(string value);
}

/// <summary>
/// Value type with two public fields. Assigning or passing a RecordPair copies both field values
/// together.
/// </summary>
internal struct RecordPair
{
    public RecordFirst First;
    public RecordSecond Second;
}

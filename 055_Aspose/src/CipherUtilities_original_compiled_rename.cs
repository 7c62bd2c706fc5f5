/// <summary>
/// Implements the HC-128 and HC-256 stream ciphers, which encrypt and decrypt alike by XORing each
/// data byte with a keystream byte, and also lays out paragraphs of text and maps a "float" style
/// value onto tables and shapes. Each cipher must get Init with a key (and for HC-256 an IV) before
/// any bytes are processed. Init expands the key and IV into two lookup tables and advances the
/// generator, then every Step call updates one table entry and yields 32 bits of keystream, served
/// one byte at a time. ParagraphLayout splits items into lines with a renderer, and each LineLayout
/// trims, measures and positions its own items.
/// </summary>
internal sealed class Hc128Engine : IStreamCipher
{
    /// <summary>
    /// Step position in 0..1023: values below 512 update p, the rest update q, then it wraps to 0.
    /// </summary>
    private uint counter;
    private byte[] key;
    private byte[] iv;
    private bool initialised;
    /// <summary>
    /// Index 0..3 of the next byte in keystreamBuffer; at 0 a fresh 32-bit word is generated.
    /// </summary>
    private int byteIndex;
    private uint[] p = new uint[512];
    private uint[] q = new uint[512];
    private byte[] keystreamBuffer = new byte[4];
    public Hc128Engine()
    {
    }
    private static uint Expand0(uint value)
    {
        return RotateRight(value, 7) ^ RotateRight(value, 18) ^ (value >> 3);
    }
    private static uint Expand1(uint value)
    {
        return RotateRight(value, 17) ^ RotateRight(value, 19) ^ (value >> 10);
    }
    private uint G1(uint x, uint y, uint z)
    {
        return (RotateRight(x, 10) ^ RotateRight(z, 23)) + RotateRight(y, 8);
    }
    private uint G2(uint x, uint y, uint z)
    {
        return (RotateLeft(x, 10) ^ RotateLeft(z, 23)) + RotateLeft(y, 8);
    }
    /// <summary>
    /// C# masks a uint shift count to its low 5 bits, so shifting by -bits acts as shifting by 32 -
    /// bits; for bits = 10 the right shift is 22.
    /// </summary>
    private static uint RotateLeft(uint value, int bits)
    {
        return (value << bits) | (value >> -bits);
    }
    private static uint RotateRight(uint value, int bits)
    {
        return (value >> bits) | (value << -bits);
    }
    /// <summary>
    /// Uses byte 0 of the value as an index into q[0..255] and byte 2 into q[256..511], and adds
    /// the two entries.
    /// </summary>
    private uint H1(uint value)
    {
        return q[value & 255u] + q[((value >> 16) & 255u) + 256u];
    }
    private uint H2(uint value)
    {
        return p[value & 255u] + p[((value >> 16) & 255u) + 256u];
    }
    private static uint Mod1024(uint value)
    {
        return value & 1023u;
    }
    private static uint Mod512(uint value)
    {
        return value & 511u;
    }
    /// <summary>
    /// Index j - y wrapped into 0..511; subtracting 511 equals adding 1, so Dim(0, 511) = 1 and
    /// Dim(0, 3) = 509.
    /// </summary>
    private static uint Dim(uint x, uint y)
    {
        return Mod512(x - y);
    }
    /// <summary>
    /// Updates one entry of p or q from three older entries of the same table, then masks it with
    /// H1 or H2 of the entry 12 places back to form the output word.
    /// </summary>
    private uint Step()
    {
        uint j = Mod512(counter);
        uint result;
        if (counter < 512u)
        {
            // For counter 0, j = 0 and p[0] grows by G1(p[509], p[502], p[1]).
            p[j] += G1(p[Dim(j, 3u)], p[Dim(j, 10u)], p[Dim(j, 511u)]);
            result = H1(p[Dim(j, 12u)]) ^ p[j];
        }
        else
        {
            q[j] += G2(q[Dim(j, 3u)], q[Dim(j, 10u)], q[Dim(j, 511u)]);
            result = H2(q[Dim(j, 12u)]) ^ q[j];
        }
        // After the 1024th call the counter returns to 0, so updating alternates between 512 steps
        // on p and 512 on q.
        counter = Mod1024(counter + 1u);
        return result;
    }
    /// <summary>
    /// Builds 1280 words from the key and IV, keeps the last 1024 as p and q, then runs 1024 Steps
    /// whose outputs replace every table entry.
    /// </summary>
    private void Initialize()
    {
        if (key.Length != 16)
        {
            throw new System.ArgumentException("The key must be 128 bits long");
        }
        counter = 0u;
        uint[] w = new uint[1280];
        for (int i = 0; i < 16; i++)
        {
            // Packs the 16 key bytes into w[0..3], lowest byte first: key[5] lands in bits 8..15
            // of w[1].
            w[i >> 2] |= (uint)key[i] << 8 * (i & 3);
        }
        // Repeats the key words in w[4..7].
        System.Array.Copy(w, 0, w, 4, 4);
        // Only the first 16 IV bytes count; a shorter IV leaves the rest of w[8..11] zero, and an
        // empty IV leaves all of it zero.
        for (int i = 0; i < iv.Length; i++)
        {
            if (i >= 16)
            {
                break;
            }
            w[(i >> 2) + 8] |= (uint)iv[i] << 8 * (i & 3);
        }
        System.Array.Copy(w, 8, w, 12, 4);
        // Each word mixes four earlier words plus its own index, so w[16] depends on w[14], w[9],
        // w[1] and w[0].
        for (uint i = 16u; i < 1280u; i++)
        {
            w[i] = Expand1(w[i - 2u]) + w[i - 7u] + Expand0(w[i - 15u]) + w[i - 16u] + i;
        }
        // w[256..767] become p and w[768..1279] become q; the first 256 expanded words are not
        // kept.
        System.Array.Copy(w, 256, p, 0, 512);
        System.Array.Copy(w, 768, q, 0, 512);
        // Steps 0..511 touch p and 512..1023 touch q, so each table is rewritten by its own half
        // of the run.
        for (int i = 0; i < 512; i++)
        {
            p[i] = Step();
        }
        for (int i = 0; i < 512; i++)
        {
            q[i] = Step();
        }
        // The counter has already wrapped to 0 after 1024 steps; setting it again makes the first
        // keystream word come from p[0].
        counter = 0u;
    }
    public string AlgorithmName
    {
        get
        {
            return "HC-128";
        }
    }
    /// <summary>
    /// An IvParameters argument supplies both IV and inner key parameter; a bare KeyParameter means
    /// an empty IV, and anything else is rejected before any state changes.
    /// </summary>
    public void Init(bool forEncryption, ICipherParameters parameters)
    {
        ICipherParameters keyParameters = parameters;
        if (parameters is IvParameters)
        {
            iv = ((IvParameters)parameters).method_0();
            keyParameters = ((IvParameters)parameters).method_1();
        }
        else
        {
            iv = new byte[0];
        }
        if (!(keyParameters is KeyParameter))
        {
            throw new System.ArgumentException("Invalid parameter passed to HC128 init - " + parameters.GetType().Name, "parameters");
        }
        key = ((KeyParameter)keyParameters).method_0();
        byteIndex = 0;
        Initialize();
        initialised = true;
    }
    /// <summary>
    /// Serves the four bytes of one Step word in order, so bytes 0-3 share a word and byte 4
    /// triggers the next Step.
    /// </summary>
    private byte NextKeystreamByte()
    {
        if (byteIndex == 0)
        {
            Pack.smethod_8(Step(), keystreamBuffer);
        }
        byte result = keystreamBuffer[byteIndex];
        byteIndex = byteIndex + 1 & 3;
        return result;
    }
    public void ProcessBytes(byte[] input, int inOff, int length, byte[] output, int outOff)
    {
        if (!initialised)
        {
            throw new System.InvalidOperationException(AlgorithmName + " not initialised");
        }
        // The whole range must fit before any byte is written, so a short buffer leaves the output
        // untouched.
        if (inOff + length > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }
        if (outOff + length > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }
        for (int i = 0; i < length; i++)
        {
            output[outOff + i] = (byte)(input[inOff + i] ^ NextKeystreamByte());
        }
    }
    /// <summary>
    /// Rebuilds the tables from the stored key and IV, so the keystream restarts from its first
    /// byte.
    /// </summary>
    public void Reset()
    {
        byteIndex = 0;
        Initialize();
    }
    public byte ProcessByte(byte input)
    {
        return (byte)(input ^ NextKeystreamByte());
    }
}
/// <summary>
/// Same byte interface as Hc128Engine, but with 1024-entry tables, a counter in 0..2047, a 32-byte
/// key and IV after padding, and lookups that use all four bytes of a word.
/// </summary>
internal sealed class Hc256Engine : IStreamCipher
{
    private uint counter;
    private byte[] key;
    private byte[] iv;
    private bool initialised;
    private int byteIndex;
    private uint[] p = new uint[1024];
    private uint[] q = new uint[1024];
    private byte[] keystreamBuffer = new byte[4];
    public Hc256Engine()
    {
    }
    /// <summary>
    /// The first 1024 steps update p using q as a lookup table and the next 1024 do the reverse; j
    /// - 1023 masked to 10 bits is j + 1.
    /// </summary>
    private uint Step()
    {
        uint j = counter & 1023u;
        uint x;
        uint y;
        uint z;
        uint result;
        if (counter < 1024u)
        {
            x = p[j - 3u & 1023u];
            z = p[j - 1023u & 1023u];
            // The third addend picks a q entry with the low 10 bits of x ^ z, tying the p update
            // to the other table.
            p[j] += p[j - 10u & 1023u] + (RotateRight(x, 10) ^ RotateRight(z, 23)) + q[(x ^ z) & 1023u];
            x = p[j - 12u & 1023u];
            // Each byte of x indexes its own 256-entry quarter of q, so byte 3 of x reads
            // q[768..1023]; the sum is then XORed with the new p[j].
            result = q[x & 255u] + q[((x >> 8) & 255u) + 256u] + q[((x >> 16) & 255u) + 512u] + q[((x >> 24) & 255u) + 768u] ^ p[j];
        }
        else
        {
            y = q[j - 3u & 1023u];
            uint w = q[j - 1023u & 1023u];
            q[j] += q[j - 10u & 1023u] + (RotateRight(y, 10) ^ RotateRight(w, 23)) + p[(y ^ w) & 1023u];
            y = q[j - 12u & 1023u];
            result = p[y & 255u] + p[((y >> 8) & 255u) + 256u] + p[((y >> 16) & 255u) + 512u] + p[((y >> 24) & 255u) + 768u] ^ q[j];
        }
        // Wraps after 2048 steps, one full pass over p and then over q.
        counter = counter + 1u & 2047u;
        return result;
    }
    private void Initialize()
    {
        // A missing IV arrives here as an empty array and is rejected by the IV length check
        // below.
        if (key.Length != 32 && key.Length != 16)
        {
            throw new System.ArgumentException("The key must be 128/256 bits long");
        }
        if (iv.Length < 16)
        {
            throw new System.ArgumentException("The IV must be at least 128 bits long");
        }
        uint[] w;
        uint i;
        int k;
        int v;
        byte[] paddedIv;
        // A 16-byte key is doubled into 32 bytes; after this the field holds the padded key, so
        // Reset repeats the same result.
        if (key.Length != 32)
        {
            byte[] paddedKey = new byte[32];
            System.Array.Copy(key, 0, paddedKey, 0, key.Length);
            System.Array.Copy(key, 0, paddedKey, 16, key.Length);
            key = paddedKey;
        }
        if (iv.Length < 32)
        {
            paddedIv = new byte[32];
            System.Array.Copy(iv, 0, paddedIv, 0, iv.Length);
            // Fills the tail with bytes from the IV's start: a 20-byte IV yields iv[0..19]
            // followed by iv[0..11]. The 16-byte minimum keeps the tail within the IV.
            System.Array.Copy(iv, 0, paddedIv, iv.Length, paddedIv.Length - iv.Length);
            iv = paddedIv;
        }
        counter = 0u;
        w = new uint[2560];
        for (k = 0; k < 32; k++)
        {
            w[k >> 2] |= (uint)key[k] << 8 * (k & 3);
        }
        for (v = 0; v < 32; v++)
        {
            w[(v >> 2) + 8] |= (uint)iv[v] << 8 * (v & 3);
        }
        // Same recurrence as HC-128, written inline, extended to 2560 words.
        for (i = 16u; i < 2560u; i++)
        {
            uint back2 = w[i - 2u];
            uint back15 = w[i - 15u];
            w[i] = (RotateRight(back2, 17) ^ RotateRight(back2, 19) ^ (back2 >> 10)) + w[i - 7u] + (RotateRight(back15, 7) ^ RotateRight(back15, 18) ^ (back15 >> 3)) + w[i - 16u] + i;
        }
        // p takes w[512..1535] and q takes w[1536..2559].
        System.Array.Copy(w, 512, p, 0, 1024);
        System.Array.Copy(w, 1536, q, 0, 1024);
        // 4096 steps are two full counter cycles; unlike HC-128, the outputs are dropped and only
        // the table updates remain.
        for (int round = 0; round < 4096; round++)
        {
            Step();
        }
        counter = 0u;
    }
    public string AlgorithmName
    {
        get
        {
            return "HC-256";
        }
    }
    /// <summary>
    /// A bare KeyParameter sets an empty IV, which Initialize then rejects.
    /// </summary>
    public void Init(bool forEncryption, ICipherParameters parameters)
    {
        ICipherParameters keyParameters = parameters;
        if (parameters is IvParameters)
        {
            iv = ((IvParameters)parameters).method_0();
            keyParameters = ((IvParameters)parameters).method_1();
        }
        else
        {
            iv = new byte[0];
        }
        if (!(keyParameters is KeyParameter))
        {
            throw new System.ArgumentException("Invalid parameter passed to HC256 init - " + parameters.GetType().Name, "parameters");
        }
        key = ((KeyParameter)keyParameters).method_0();
        byteIndex = 0;
        Initialize();
        initialised = true;
    }
    private byte NextKeystreamByte()
    {
        if (byteIndex == 0)
        {
            Pack.smethod_8(Step(), keystreamBuffer);
        }
        byte result = keystreamBuffer[byteIndex];
        byteIndex = byteIndex + 1 & 3;
        return result;
    }
    public void ProcessBytes(byte[] input, int inOff, int length, byte[] output, int outOff)
    {
        if (!initialised)
        {
            throw new System.InvalidOperationException(AlgorithmName + " not initialised");
        }
        if (inOff + length > input.Length)
        {
            throw new DataLengthException("input buffer too short");
        }
        if (outOff + length > output.Length)
        {
            throw new DataLengthException("output buffer too short");
        }
        for (int i = 0; i < length; i++)
        {
            output[outOff + i] = (byte)(input[inOff + i] ^ NextKeystreamByte());
        }
    }
    public void Reset()
    {
        byteIndex = 0;
        Initialize();
    }
    public byte ProcessByte(byte input)
    {
        return (byte)(input ^ NextKeystreamByte());
    }
    private static uint RotateRight(uint value, int bits)
    {
        return (value >> bits) | (value << -bits);
    }
}
/// <summary>
/// Holds one paragraph's items and its broken lines; Layout must run before Render or BuildGraphic
/// give anything, since lines starts empty.
/// </summary>
internal sealed class ParagraphLayout : ILayout2
{
    private System.Collections.ArrayList segments;
    private readonly IItemSource source;
    private readonly ILayoutProvider provider;
    private System.Collections.ArrayList lines = new System.Collections.ArrayList();
    public ParagraphLayout(IItemSource itemSource, ILayoutProvider layoutProvider)
    {
        source = itemSource;
        provider = layoutProvider;
    }
    /// <summary>
    /// Splits the source items into segments, then the renderer breaks them into lines using the
    /// cursor and the given width.
    /// </summary>
    public void Layout(double width)
    {
        SegmentSplitter splitter = new SegmentSplitter(provider);
        segments = splitter.method_0(Context);
        IRenderer renderer = provider.CreateRenderer();
        IBreakParams breakParams = new BreakOptions(Context.GetCursor(), width);
        lines = renderer.imethod_0(segments, breakParams);
    }
    /// <summary>
    /// Passes each line to the target layout with the cursor values, its own offset and its
    /// alignment.
    /// </summary>
    public void Render(ILayout layout)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            ILine line = (ILine)lines[i];
            double offset = GetLineOffset(i);
            layout.imethod_0(line, Context.GetCursor().imethod_4(), offset, Context.GetCursor().imethod_3(), GetLineAlignment(i));
        }
    }
    /// <summary>
    /// Lines after the first use imethod_2; the first uses imethod_2 + imethod_1, or 0 when
    /// imethod_1 is negative or NaN. With 10 and 5 the first line gets 15, others 10.
    /// </summary>
    private double GetLineOffset(int index)
    {
        if (index != 0)
        {
            return Context.GetCursor().imethod_2();
        }
        if (!(Context.GetCursor().imethod_1() >= 0d))
        {
            return 0d;
        }
        return Context.GetCursor().imethod_2() + Context.GetCursor().imethod_1();
    }
    /// <summary>
    /// A justified paragraph's last line is set Left, so it is not stretched to full width.
    /// </summary>
    private Alignment GetLineAlignment(int index)
    {
        if (index == lines.Count - 1 && Context.GetCursor().imethod_0() == Alignment.Justify)
        {
            return Alignment.Left;
        }
        return Context.GetCursor().imethod_0();
    }
    /// <summary>
    /// Only lines whose IsIncluded flag is set go into the group.
    /// </summary>
    public DrawingSource BuildGraphic()
    {
        ChartShapeGroup group = new ChartShapeGroup();
        foreach (ILine line in lines)
        {
            if (line.IsIncluded)
            {
                group.method_5(line.BuildDrawing());
            }
        }
        return group;
    }
    public IItemSource Context
    {
        get
        {
            return source;
        }
    }
    public System.Collections.ArrayList GetSegments()
    {
        return segments;
    }
    public System.Collections.ArrayList GetLines()
    {
        return lines;
    }
}
/// <summary>
/// One line of items: the edge-trimmed content drives widths and placement, while bounds cover all
/// items, trimmed ones included.
/// </summary>
internal sealed class LineLayout : ILine
{
    private bool isIncluded;
    private double stretchWidth;
    private readonly ItemCollection items;
    private ItemCollection content;
    private double fixedWidth;
    private double top;
    private double bottom;
    private readonly BoundsTracker bounds = new BoundsTracker();
    /// <summary>
    /// Trimming must come first, since Measure reads content, which TrimEdges sets.
    /// </summary>
    public LineLayout(ItemCollection lineItems)
    {
        items = lineItems;
        TrimEdges();
        Measure();
    }
    /// <summary>
    /// Content items add to fixedWidth, Space items to stretchWidth, Ignored adds nothing, and any
    /// other kind throws.
    /// </summary>
    private void Measure()
    {
        stretchWidth = 0d;
        fixedWidth = 0d;
        bounds.method_1();
        for (int i = 0; i < content.method_11(); i++)
        {
            ILayoutItem item = (ILayoutItem)content.method_0(i);
            switch (item.imethod_4())
            {
            case ItemKind2.Ignored:
                break;
            case ItemKind2.Content:
                fixedWidth += item.imethod_3();
                break;
            case ItemKind2.Space:
                stretchWidth += item.imethod_3();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
            }
        }
        // Bounds are gathered from the untrimmed items, so edge spaces still count here.
        for (int i = 0; i < items.method_11(); i++)
        {
            ILayoutItem item = (ILayoutItem)items.method_0(i);
            bounds.method_0(item.imethod_5());
        }
    }
    public override string ToString()
    {
        return string.Concat(items.method_13().ToArray());
    }
    /// <summary>
    /// Left starts at 0, Right at available - used, Center halfway: with available 100 and used 70,
    /// Center starts at 15 and Right at 30.
    /// </summary>
    public void Align(Alignment alignment, double start, double end)
    {
        Top = start;
        double available = end - start;
        double used = stretchWidth + fixedWidth;
        Alignment value = alignment;
        switch (value)
        {
        default:
            throw new System.ArgumentOutOfRangeException("alignment");
        case Alignment.Left:
            PlaceFrom(0d);
            return;
        case Alignment.Center:
            PlaceFrom((available - used) / 2d);
            return;
        case Alignment.Right:
            PlaceFrom(available - used);
            return;
        case Alignment.Justify:
            Justify(available);
            return;
        }
    }
    /// <summary>
    /// Stretches Space items so the line fills width; with fixedWidth 60 and stretchWidth 10 in
    /// width 100, scale is 4 and spaces total 40.
    /// </summary>
    private void Justify(double width)
    {
        // With no Space items the scale is never applied.
        double scale = (width - fixedWidth) / stretchWidth;
        double position = 0d;
        for (int i = 0; i < content.method_11(); i++)
        {
            ILayoutItem item = (ILayoutItem)content.method_0(i);
            item.imethod_7(item.imethod_4() == ItemKind2.Space ? item.imethod_3() * scale : item.imethod_3());
            item.imethod_2(position);
            position += item.imethod_6();
        }
    }
    /// <summary>
    /// Places items one after another from offset at their natural widths, advancing by each item's
    /// imethod_6.
    /// </summary>
    private void PlaceFrom(double offset)
    {
        for (int i = 0; i < content.method_11(); i++)
        {
            ILayoutItem item = (ILayoutItem)content.method_0(i);
            item.imethod_2(offset);
            item.imethod_7(item.imethod_3());
            offset += item.imethod_6();
        }
    }
    /// <summary>
    /// Groups each content item's drawing and clips it with the range from Top to Bottom.
    /// </summary>
    public DrawingSource BuildDrawing()
    {
        ChartShapeGroup group = new ChartShapeGroup();
        for (int i = 0; i < content.method_11(); i++)
        {
            ILayoutItem item = (ILayoutItem)content.method_0(i);
            group.method_5(item.imethod_0());
        }
        group.method_13(new ClipRegion());
        group.imethod_0().method_13((float)Top, (float)Bottom);
        return group;
    }
    /// <summary>
    /// Drops items from both ends of content until a Content item is first and last, so edge spaces
    /// and ignored items are removed.
    /// </summary>
    private void TrimEdges()
    {
        content = items.method_3();
        while (GetItems().method_5())
        {
            ILayoutItem first = (ILayoutItem)content.method_4();
            if (first.imethod_4() == ItemKind2.Content)
            {
                break;
            }
            content.method_1(1);
        }
        while (GetItems().method_5())
        {
            ILayoutItem last = (ILayoutItem)content.method_6();
            if (last.imethod_4() == ItemKind2.Content)
            {
                break;
            }
            content.method_2(1);
        }
    }
    public IBounds Bounds
    {
        get
        {
            return bounds;
        }
    }
    public bool IsIncluded
    {
        get
        {
            return isIncluded;
        }
        set
        {
            isIncluded = value;
        }
    }
    public double Bottom
    {
        get
        {
            return bottom;
        }
        set
        {
            bottom = value;
        }
    }
    public double Top
    {
        get
        {
            return top;
        }
        set
        {
            top = value;
        }
    }
    public ItemCollection GetItems()
    {
        return content;
    }
    internal ItemCollection GetLineContent()
    {
        return items;
    }
}
/// <summary>
/// Handles the "float" style property by mapping its value onto table alignment and shape wrapping.
/// </summary>
internal sealed class FloatPropertyHandler : StrokeStyleBase
{
    internal FloatPropertyHandler() : base("float", false, StyleNode.class2375_3)
    {
    }
    /// <summary>
    /// class2375_44 aligns the table right and class2375_43 left; any other value keeps the
    /// alignment, but wrapping is set to Around in every case.
    /// </summary>
    internal override void ApplyTableAlignment(FormatContext context, Aspose.Words.Tables.Table table)
    {
        StyleNode value = context.method_8();
        if (value.method_0(StyleNode.class2375_44))
        {
            table.Alignment = Aspose.Words.Tables.TableAlignment.Right;
        }
        else if (value.method_0(StyleNode.class2375_43))
        {
            table.Alignment = Aspose.Words.Tables.TableAlignment.Left;
        }
        table.TextWrapping = Aspose.Words.Tables.TextWrapping.Around;
    }
    /// <summary>
    /// Only three values are accepted for this property: class2375_43, class2375_44 and
    /// class2375_3.
    /// </summary>
    protected override bool Accepts(StyleNode value)
    {
        return value.method_0(StyleNode.class2375_43) || value.method_0(StyleNode.class2375_44) || value.method_0(StyleNode.class2375_3);
    }
    /// <summary>
    /// Horizontal rules are never changed; the two float values give square wrap relative to the
    /// line without overlap, and any other value leaves the shape as is.
    /// </summary>
    internal override void ApplyShapeWrap(FormatContext context, Aspose.Words.Drawing.Shape shape)
    {
        if (shape.IsHorizontalRule)
        {
            return;
        }
        if (context.method_3(StyleNode.class2375_43))
        {
            shape.WrapType = Aspose.Words.Drawing.WrapType.Square;
            // Shape attribute 911 receives the horizontal alignment for this case.
            shape.SetShapeAttr(911, Aspose.Words.Drawing.HorizontalAlignment.Left);
            shape.RelativeVerticalPosition = Aspose.Words.Drawing.RelativeVerticalPosition.Line;
            shape.AllowOverlap = false;
            return;
        }
        if (context.method_3(StyleNode.class2375_44))
        {
            shape.WrapType = Aspose.Words.Drawing.WrapType.Square;
            shape.SetShapeAttr(911, Aspose.Words.Drawing.HorizontalAlignment.Right);
            shape.RelativeVerticalPosition = Aspose.Words.Drawing.RelativeVerticalPosition.Line;
            shape.AllowOverlap = false;
        }
    }
}

/*
 * Shows one bookmark item on a desktop panel as an image above a label, bound to a DesktopItem
 * kept in Tag. Selection, enabled state and position are written through to that bound item. A
 * left press on any child control selects the item through the parent UserDesktop and arms a drag,
 * and after enough moves the parent's selected items are dragged. The parent can call DrawLine to
 * have a dashed marker drawn once on the label. AddOverflowIndicator rewraps the label text by
 * measuring it word by word.
 */
namespace Allabex.Core.MonoViews.Controls.Desktop {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using Configuration;
  using DomainObjects.Bookmark;
  using Allabex.Core.MonoControls;
  using Views.Events;
  using DesktopItem = DomainObjects.Bookmark.DesktopItem;

  public class KSDesktopItem : MonoUserControl {
    /// <summary>
    /// Pixel offset that SetPosition adds to both coordinates, so the control sits one pixel inside
    /// its logical Position.
    /// </summary>
    private const int m_delimitr = 1;

    private bool m_selectItem;
    /// <summary>
    /// Set by DrawLine and read by the label's Paint handler, which clears both fields, so a marker
    /// is drawn only once per DrawLine call.
    /// </summary>
    private bool m_drawMoveDown;
    private Rectangle m_drawRectangle;
    private Point m_position;
    private int m_countMouseMove;
    private MonoToolTip m_toolTip;
    /// <summary>
    /// Drag state: 0 is idle, 1 is left button pressed, 2 is drag started; m_countMouseMove counts
    /// moves since the press.
    /// </summary>
    private int m_mouseDragDropDown;
    private IContainer components = null;

    public event EventHandler Selected;

    /// <summary>
    /// Tag keeps the full text that AddOverflowIndicator rewraps from, so repeated calls always
    /// start from the untruncated string.
    /// </summary>
    public string LabelText { get { return ultraLabel1.Text; } set { ultraLabel1.Text = value; ultraLabel1.Tag = value; m_toolTip.SetToolTip(ultraLabel1, value); } }
    public Size LabelSize { get { return ultraLabel1.Size; } set { ultraLabel1.MinimumSize = value; ultraLabel1.Size = value; } }
    public Point LabelLocation { get { return ultraLabel1.Location; } set { ultraLabel1.Location = value; } }
    public Font LabelFont { get { return ultraLabel1.Font; } set { ultraLabel1.Font = value; } }
    public Color LabelColor { get { return ultraLabel1.ForeColor; } set { ultraLabel1.ForeColor = value; } }

    public Image Image { set { upbImage.Image = value; } }
    public Size ImageSize { get { return upbImage.Size; } set { upbImage.MinimumSize = value; upbImage.Size = value; } }
    public bool ShowBorder { set { if (value) { upbImage.BorderStyle = MonoUIElementBorderStyle.Raised; ultraLabel1.BorderStyleInner = MonoUIElementBorderStyle.Raised; } } }
    public bool SelectItem {
      get { return m_selectItem; }
      set {
        m_selectItem = value;
        SelectOneItem(m_selectItem);
        if (m_selectItem && Selected != null) { }
      }
    }
    /// <summary>
    /// Setting Content also names the control after NodeId; a null value or a Tag holding another
    /// type throws here.
    /// </summary>
    public DesktopItem Content { get { return (DesktopItem)Tag; } set { Tag = value; Name = ((DesktopItem)Tag).NodeId; } }
    public string GroupName { get; set; }
    public string ImageKey { get; set; }
    /// <summary>
    /// Position writes through to Content, so Content must be set before Position; with the
    /// parameterless constructor Content is null and this setter throws.
    /// </summary>
    public Point Position {
      get { return m_position; }
      set {
        m_position = value;

        Content.Position = m_position;    
      }
    }
    /// <summary>
    /// Stores the flag on Content, then switches the image key and, when disabling, greys the label
    /// through ItemIsUse.
    /// </summary>
    public bool Enabled {
      get { return Content.Enabled; }
      set {
        Content.Enabled = value;
        ItemIsUse(Content.Enabled, true);
      }
    }
    public bool UserItem { get { return Content.UserItem; } }

    public KSDesktopItem() {
      InitializeComponent();
      Initialize();
    }

    public KSDesktopItem(DesktopItem item, bool dpi120) {
      InitializeComponent();
      Initialize();

      // Content is assigned first because the Position setter below writes into it.
      Content = item;
      LabelText = Content.Name;
      ImageKey = Content.Image;
      GroupName = Content.GroupName;

      // Location is taken straight from the stored position here, without the m_delimitr offset
      // that SetPosition adds.
      Location = Content.Position;
      Position = Content.Position;
      ultraLabel1.Font = SystemSettings.Config.Font;

      Tag = item;
    }

    private void Initialize() {
      ultraLabel1.Padding = new MonoPadding(0);

      ultraLabel1.Appearance.TextHAlign = MonoHAlign.Center;
      ultraLabel1.MinimumSize = new Size( 55,20);
      
      ultraLabel1.Appearance.BorderColor = Color.Transparent;
      ultraLabel1.BorderStyleInner = MonoUIElementBorderStyle.FixedSingle;
      ultraLabel1.Font = new Font(ultraLabel1.Font.FontFamily, ultraLabel1.Font.Size);
      ultraLabel1.Appearance.TextTrimming = MonoTextTrimming.EllipsisWord;
      ultraLabel1.AutoSize = true;
      upbImage.MinimumSize = new Size(32,32);

      upbImage.BorderStyle = MonoUIElementBorderStyle.None;
      upbImage.Appearance.BorderColor = Color.Transparent;
      upbImage.ScaleImage = MonoScaleImage.Always;

      // The container owns the tooltip and is disposed in Dispose.
      components = new Container();
      m_toolTip = new MonoToolTip(components);

      // Each handler is removed before it is added, so running this again never subscribes it
      // twice.
      ultraLabel1.Paint -= ultraLabel1_Paint; ultraLabel1.Paint += ultraLabel1_Paint;
      upbImage.MouseDown -= ItemMouseDown; upbImage.MouseDown += ItemMouseDown;
      ultraLabel1.MouseDown -= ItemMouseDown; ultraLabel1.MouseDown += ItemMouseDown;
      ultraLabel2.MouseDown -= ItemMouseDown; ultraLabel2.MouseDown += ItemMouseDown;
      upbImage.MouseClick -= ItemMouseClick; upbImage.MouseClick += ItemMouseClick;
      ultraLabel1.MouseClick -= ItemMouseClick; ultraLabel1.MouseClick += ItemMouseClick;
      ultraLabel2.MouseClick -= ItemMouseClick; ultraLabel2.MouseClick += ItemMouseClick;
      upbImage.MouseMove -= ItemMouseMove; upbImage.MouseMove += ItemMouseMove;
      ultraLabel1.MouseMove -= ItemMouseMove; ultraLabel1.MouseMove += ItemMouseMove;
      ultraLabel2.MouseMove -= ItemMouseMove; ultraLabel2.MouseMove += ItemMouseMove;
      upbImage.MouseDoubleClick -= upbImage_MouseDoubleClick; upbImage.MouseDoubleClick += upbImage_MouseDoubleClick;
      ultraLabel1.MouseDoubleClick -= ultraLabel1_MouseDoubleClick; ultraLabel1.MouseDoubleClick += ultraLabel1_MouseDoubleClick;
      ultraLabel2.MouseDoubleClick -= ultraLabel2_MouseDoubleClick; ultraLabel2.MouseDoubleClick += ultraLabel2_MouseDoubleClick;
    }

    /// <summary>
    /// Widens the image to the label width and stacks their heights, e.g. a 80x41 label and 32-high
    /// image give an 80x73 control; the 2-pixel strip is not counted.
    /// </summary>
    private void ResizeControl() {
      upbImage.Size = new Size(ultraLabel1.Width, upbImage.Size.Height);
      Size = new Size(ultraLabel1.Width, upbImage.Height + ultraLabel1.Height);  
    }

    /// <summary>
    /// Example: position (10,20) is stored as is, while Location becomes (11,21).
    /// </summary>
    public void SetPosition(Point position) {
      Position = position;
      Location = new Point(position.X + m_delimitr, position.Y + m_delimitr);   
    }

    /// <summary>
    /// Toggles a "_dis" suffix on ImageKey, e.g. "folder" to "folder_dis" and back; disabling twice
    /// does not add it twice, and enabling does not restore the label colour.
    /// </summary>
    public void ItemIsUse(bool use, bool useColor) {
      if (use) {
        if (ImageKey.EndsWith("_dis")) {          
          ImageKey = ImageKey.Substring(0, ImageKey.Length - "_dis".Length);
        }
      } else {
        if (useColor) ultraLabel1.ForeColor = Color.Gray;
        if (ImageKey.EndsWith("_dis"))
          return;        
        ImageKey += "_dis";
      }
    }

    /// <summary>
    /// Requires Parent to be a UserDesktop; each collection is checked first, so an item missing
    /// from one is simply skipped there.
    /// </summary>
    public void Remove() {
      var parentPanel = (UserDesktop)Parent;
      if (parentPanel.Controls.Contains(this)) {
        parentPanel.Controls.Remove(this);   
      }

      if (parentPanel.Items.Contains(this)) {
        parentPanel.Items.Remove(this);   
      }
    }

    /// <summary>
    /// Builds the label text from the full string in Tag, trimmed with double spaces collapsed.
    /// Words join the first line until the measured text passes the label width; each overflow
    /// counts a line and restarts the line with that word. A single first word too wide is cut and
    /// given "...". When the count reaches labelLine the current line is cut with "..." and the
    /// loop stops. Example with labelLine 2 and "alpha beta gamma delta" where only "alpha beta"
    /// fits: one overflow, and the tail "gamma delta" is appended after the loop.
    /// </summary>
    public void AddOverflowIndicator(int labelLine) {
      string result, temp; int countIndex;
      using (var g = ultraLabel1.CreateGraphics()) {
        var si = g.MeasureString("...", ultraLabel1.Font);
        var text = ultraLabel1.Tag.ToString().Trim().Replace("  ", " ");
        var spl = text.Split(' ');

        result = string.Empty; temp = string.Empty; countIndex = 0;
        int countTempIndex = 0;

        for (var i = 0; i < spl.Length; i++) {
          countTempIndex++;

          temp += string.Format(" {0}",spl[i]);

          if (g.MeasureString(temp, ultraLabel1.Font).Width > ultraLabel1.Width) {
            countIndex++;

            if (i == 0) {
              var cos = GetTextOnLength(temp, ultraLabel1.Width - (int)si.Width - 4);
              
              result += string.Format ("{0}...",cos); temp = string.Empty;
              countTempIndex = 0;
            }else {

              if (countIndex < labelLine) {

                // Only the second line is appended here, without its overflowing last word; a line
                // holding a single word is shortened with "..." if it is too wide.
                if (countIndex == 2) {

                  var cos = temp;

                  if (!string.IsNullOrEmpty(temp)) {
                    var index = temp.LastIndexOf(" ", StringComparison.Ordinal);

                    if (index > 0) cos = temp.Substring(0, index);

                    if (countTempIndex == 1) {
                      var cos2 = GetTextOnLength(cos, ultraLabel1.Width - 7);
                      if (cos != cos2) {
                        var cos3 = GetTextOnLength(cos, ultraLabel1.Width - (int)si.Width - 5);
                        if (cos3 != cos) {
                          cos = string.Format("{0}...", cos3);
                        }
                        
                      }
                      
                    }
                  
                  }
                  result += string.Format(" {0}", cos);
                }

                temp = string.Empty; countTempIndex = 0;
                temp += string.Format("{0}",spl[i]);  
              } else {
                var cos = GetTextOnLength(temp, ultraLabel1.Width - (int)si.Width - 9);
                cos = string.Format("{0}...", cos);
                result += string.Format(" {0}", cos);break;  
              }
            }

            continue;
          }

          // Words go straight into result only while still on the first line.
          if (countIndex == 0) result += string.Format("{1}{0}",spl[i], i != 0 ? " " : "" );
        }
      }

      if (countIndex < labelLine && countIndex > 0) {
        result += string.Format(" {0}", temp);
      }

      ultraLabel1.Text = result;
    }

    /// <summary>
    /// Grows a prefix one character at a time and returns the first prefix wider than length, so
    /// the result can be one character past the limit; if none exceeds it the whole text comes
    /// back, and empty text gives "".
    /// </summary>
    private string GetTextOnLength(string text, int length) {
      string result = text;
      for (var i = 1; i < text.Length+1; i++) {
        result = text.Substring(0, i);

        SizeF si;
        using (var g1 = ultraLabel1.CreateGraphics()) {
          si = g1.MeasureString(result, ultraLabel1.Font);
        }
        if (si.Width > length) {
          
          return result;}
      }

      return result;
    }

    /// <summary>
    /// countMouseMove is post-incremented, so the seventh left-button move starts the drag; state 2
    /// stops it from starting again before the next press.
    /// </summary>
    private void ItemMouseMove(object sender, MonoMouseEventArgs e) {
      if (e.Button == MonoMouseButtons.Left) {
        if (m_mouseDragDropDown == 1) {
          if (m_countMouseMove++ > 5) {
            m_mouseDragDropDown = 2;

            var parenPanel = (UserDesktop)Parent;
            if (parenPanel != null) {
              // The parent's label box and edit box are removed before dragging.
              parenPanel.RemoveLabelBox(parenPanel.Controls[0]);
              parenPanel.RemoveEditTextBox(parenPanel.Controls[0]);
            }
			DoDragDrop(new object[] { ((UserDesktop)Parent).SelectedItems, BookmarkItemType.Item }, MonoDragDropEffects.Link);
          }
        }
      }
    }

    /// <summary>
    /// All three child double clicks are re-raised as the control's own double click.
    /// </summary>
    private void ultraLabel2_MouseDoubleClick(object sender, MonoMouseEventArgs e) {
      OnMouseDoubleClick(e);
    }

    private void ultraLabel1_MouseDoubleClick(object sender, MonoMouseEventArgs e) {
      OnMouseDoubleClick(e);
    }

    private void upbImage_MouseDoubleClick(object sender, MonoMouseEventArgs e) {
      OnMouseDoubleClick(e);
    }

    /// <summary>
    /// Any button selects this item, clearing the parent's other selections first, but only the
    /// left button arms a drag and records the start points the parent uses when moving items.
    /// </summary>
    private void ItemMouseDown(object sender, MonoMouseEventArgs e) {
      if (e.Button == MonoMouseButtons.Left) {
        m_mouseDragDropDown = 1;
        m_countMouseMove = 0;

        if (Parent != null) {
          ((UserDesktop)Parent).BeginMovePoint = new Point(Position.X,Position.Y);
          ((UserDesktop)Parent).BeginMovePointCursor = MonoCursor.Position;
          
          if (m_selectItem) {
          } else {
            ((UserDesktop)Parent).Default();
            SelectItem = true;
          }
        }
      } else {

        if (SelectItem) {
        } else {
          ((UserDesktop)Parent).Default();
          SelectItem = true;           
        }
      }
    }

    /// <summary>
    /// A left click ends the armed drag before the event is re-raised with coordinates mapped by
    /// GetEventArgs.
    /// </summary>
    private void ItemMouseClick(object sender, MonoMouseEventArgs e) {
      if (e.Button == MonoMouseButtons.Left) {
        m_mouseDragDropDown = 0;
      }

      OnMouseClick(GetEventArgs(sender, e));
    }

    /// <summary>
    /// The marker rectangle arrives in parent coordinates and is moved into label coordinates by
    /// subtracting the control Location. The label's own offset shifts y, except for a downward
    /// move whose rectangle starts above the item, where height is reduced by it instead.
    /// </summary>
    private void ultraLabel1_Paint(object sender, PaintEventArgs e) {
      if (m_drawRectangle != Rectangle.Empty) {
        using (var p = new Pen(Color.Black, 1)) {
          p.DashStyle = DashStyle.Dash;

          var x = m_drawRectangle.X - Location.X;
          var y = m_drawRectangle.Y - Location.Y;

          if (!m_drawMoveDown || m_drawMoveDown && m_drawRectangle.Y > Location.Y) {
            y = y - LabelLocation.Y;
          }

          var width = m_drawRectangle.Width;
          var height = m_drawRectangle.Height;

          if (m_drawMoveDown)
            if (m_drawRectangle.Y < Location.Y) {
              height -= LabelLocation.Y;
            }

          e.Graphics.DrawRectangle(p, x, y, width,height);
        }

        m_drawRectangle = Rectangle.Empty;
        m_drawMoveDown = false;
      }
    }
    
    /// <summary>
    /// Selecting dims the image, draws a black label border and raises Selected with a
    /// DesktopEventArgs marked SelectItem.
    /// </summary>
    private void SelectOneItem(bool select) {
      if (select) {
        upbImage.Appearance.AlphaLevel = 140;
        ultraLabel1.Appearance.BorderColor = Color.Black;

        if (Selected != null) Selected(this, new DesktopEventArgs(DesktopEnum.SelectItem){SelectItem = true});
      
      } else {
        Default();
      }
    }

    /// <summary>
    /// Restores the unselected look without raising any event; it also turns off the label AutoSize
    /// that Initialize turned on.
    /// </summary>
    public void Default() {
      m_selectItem = false;
      upbImage.Appearance.AlphaLevel = 0;
      m_selectItem = false;

      ultraLabel1.AutoSize = false;
      ultraLabel1.Appearance.BackColor = Color.Transparent;
      ultraLabel1.Appearance.BorderColor = Color.Transparent;
    }
    
    public void DrawLine(bool moveDown, Rectangle rectangle) {
      m_drawMoveDown = moveDown;
      m_drawRectangle = rectangle;
      // Refresh repaints at once, so the marker shows now and is cleared by that same paint.
      ultraLabel1.Refresh();
    }

    /// <summary>
    /// Events from labels are shifted down by the image height, e.g. y 5 on a label under a 32-high
    /// image becomes 37; TextBox is true only when the sender is ultraLabel1.
    /// </summary>
    public DesktopMouseEventArgs GetEventArgs(object sender, MonoMouseEventArgs e) {
      var y = e.Y;
      if (sender is MonoLabel) {
        y += upbImage.Height;
      }

      var eventArgs = new DesktopMouseEventArgs(e.Button, e.Clicks, e.X,y,e.Delta);
      eventArgs.Source = this;
      eventArgs.TextBox = ((MonoControl) sender).Name == "ultraLabel1";
      return eventArgs;
    }

    /// <summary>
    /// Disposing the container also frees the tooltip made in Initialize.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором компонентов

    /// <summary>
    /// Designer layout: the 32-high image and the 2-pixel strip dock to the top, the label fills
    /// the rest; Initialize and ResizeControl later change these sizes.
    /// </summary>
    private void InitializeComponent() {
      MonoAppearance ultraLabel1_Appearance = new MonoAppearance();
      MonoAppearance upbImage_Appearance = new MonoAppearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KSDesktopItem));
      this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
      this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
      this.upbImage = new Allabex.Core.MonoControls.MonoPictureBox();
      this.SuspendLayout();
      // 
      // ultraLabel1
      // 
      ultraLabel1_Appearance.BackColor = System.Drawing.Color.Transparent;
      ultraLabel1_Appearance.TextHAlignAsString = "Center";
      this.ultraLabel1.Appearance = ultraLabel1_Appearance;
      this.ultraLabel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
      this.ultraLabel1.Location = new System.Drawing.Point(0, 34);
      this.ultraLabel1.Name = "ultraLabel1";
      this.ultraLabel1.Size = new System.Drawing.Size(150, 41);
      this.ultraLabel1.TabIndex = 8;
      this.ultraLabel1.Text = "ultraLabel1";
      // 
      // ultraLabel2
      // 
      this.ultraLabel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
      this.ultraLabel2.Location = new System.Drawing.Point(0, 32);
      this.ultraLabel2.MaximumSize = new System.Drawing.Size(0, 2);
      this.ultraLabel2.MinimumSize = new System.Drawing.Size(0, 2);
      this.ultraLabel2.Name = "ultraLabel2";
      this.ultraLabel2.Size = new System.Drawing.Size(150, 2);
      this.ultraLabel2.TabIndex = 7;
      this.ultraLabel2.Text = "ultraLabel2";
      // 
      // upbImage
      // 
      upbImage_Appearance.BackColor = System.Drawing.Color.Transparent;
      this.upbImage.Appearance = upbImage_Appearance;
      this.upbImage.AutoSize = true;
      this.upbImage.BorderShadowColor = System.Drawing.Color.Empty;
      this.upbImage.BorderShadowDepth = ((byte)(1));
      this.upbImage.BorderStyle = Allabex.Core.MonoControls.MonoUIElementBorderStyle.None;
      this.upbImage.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
      this.upbImage.Image = ((System.Drawing.Image)(resources.GetObject("upbImage.Image")));
      this.upbImage.Location = new System.Drawing.Point(0, 0);
      this.upbImage.Name = "upbImage";
      this.upbImage.Size = new System.Drawing.Size(150, 32);
      this.upbImage.TabIndex = 6;
      // 
      // KSDesktopItem
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.ultraLabel1);
      this.Controls.Add(this.ultraLabel2);
      this.Controls.Add(this.upbImage);
      this.Name = "KSDesktopItem";
      this.Size = new System.Drawing.Size(150, 75);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

  


    private MonoLabel ultraLabel1;
    /// <summary>
    /// A 2-pixel strip held fixed by equal minimum and maximum height; in this code it only
    /// forwards mouse events.
    /// </summary>
    private MonoLabel ultraLabel2;
    private MonoPictureBox upbImage;

    #endregion
  }
}

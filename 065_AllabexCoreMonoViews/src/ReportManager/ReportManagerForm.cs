/*
 * A popup form that animates its opacity and position toward target values and raises a moved
 * event for listeners. Setting X, Y or OpacityAnimated, or calling SetPosition, SetWindowPosition
 * or FormSizeChanged, stores a target and enables the 25 ms main timer. TimerMainTick steps
 * Opacity by 0.05 and Location by a shrinking step until both reach their targets, then stops
 * itself, or closes the form once a fade-out ends. ApplyStyle derives title and button colours
 * from the main panel's background through HSV, and the mouse handlers clamp a dragged form back
 * inside the screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.ReportManager
{
  public class ReportManagerForm : MonoForm
  {
    public const int MAGNET_SPACE = 50;
    /// <summary>
    /// IsClosing is set once the opacity target reaches zero, and IsClosed just before Close().
    /// FireFormMoved stays silent between the two, so nothing is raised while the form fades out.
    /// </summary>
    protected bool IsClosing;
    protected bool IsClosed;
    protected bool IsMoving;
    protected int MovingX;
    protected int MovingY;
    protected Color TitleColor;
    private readonly MonoTimer m_timerClose = new MonoTimer();
    private readonly MonoTimer m_timerMain = new MonoTimer();
    private Allabex.Core.MonoControls.MonoScreen m_currentScreen;
    private Point m_mouseOffset;
    /// <summary>
    /// Target opacity; the form's real Opacity moves toward it by 0.05 per tick.
    /// </summary>
    private double m_opacity;
    private int m_x;
    private int m_y;

    public ReportManagerForm()
    {
      // At 0.05 per 25 ms tick, a fade from 1 to 0 takes about 20 ticks, or half a second.
      m_timerMain.Interval = 25;
      m_timerMain.Tick -= TimerMainTick;
      m_timerMain.Tick += TimerMainTick;

      m_timerClose.Interval = 10000;
      m_timerClose.Tick -= TimerCloseTick;
      m_timerClose.Tick += TimerCloseTick;
    }

    protected MonoScreen CurrentScreen
    {
      get { return m_currentScreen ?? MonoScreen.PrimaryScreen; }
      set { m_currentScreen = value; }
    }

    protected double OpacityAnimated
    {
      get { return m_opacity; }
      set
      {
        // Any value within 0.0001 of zero counts as a fade-out request; IsClosing is never cleared
        // here.
        if (Math.Abs(value) < 0.0001)
        {
          IsClosing = true;
        }
        
        m_opacity = value;
        // The timer is enabled only when the form has controls, since TimerMainTick returns at
        // once without them.
        if (Controls.Count > 0)
          m_timerMain.Enabled = true;
      }
    }

    protected int X
    {
      get { return m_x; }
      set
      {
        m_x = value;
        m_timerMain.Enabled = true;
      }
    }

    protected int Y
    {
      get { return m_y; }
      set
      {
        m_y = value;
        m_timerMain.Enabled = true;
      }
    }

    public event EventHandler ReportManagerFormMoved;

    private void ReportManagerFormFormClosing(object sender, MonoFormClosingEventArgs e)
    {
      m_timerMain.Enabled = false;
      m_timerMain.Tick -= TimerMainTick;
      m_timerClose.Enabled = false;
      m_timerClose.Tick -= TimerCloseTick;
    }

    /// <summary>
    /// Only the targets change here; the timer then glides the form to the new spot.
    /// </summary>
    public void SetPosition(int xPos, int yPos)
    {
      m_x = xPos;
      m_y = yPos;
      m_timerMain.Enabled = true;
    }

    public void ApplyStyle()
    {
      MonoViews.Controls.KSPanel kspnlPopup = null;

      // Each control is looked up by name, and a missing or wrongly typed one becomes null, which
      // the overload skips.
      if (Controls.ContainsKey("ksPanelMain") && Controls["ksPanelMain"] is MonoViews.Controls.KSPanel)
      {
        kspnlPopup = (MonoViews.Controls.KSPanel) Controls["ksPanelMain"];
      }

      if (kspnlPopup != null)
      {
        MonoPanel pnlPopupTitle = null;

        if (kspnlPopup.Controls.ContainsKey("pnlTitle") && kspnlPopup.Controls["pnlTitle"] is MonoPanel)
        {
          pnlPopupTitle = (MonoPanel)kspnlPopup.Controls["pnlTitle"];
        }

        MonoLabel lblMinimize = null;

        if (pnlPopupTitle != null && pnlPopupTitle.Controls.ContainsKey("lblMinimize") && pnlPopupTitle.Controls["lblMinimize"] is MonoLabel)
        {
          lblMinimize = (MonoLabel)pnlPopupTitle.Controls["lblMinimize"];
        }

        MonoLabel lblClose = null;

        if (pnlPopupTitle != null && pnlPopupTitle.Controls.ContainsKey("lblClose") && pnlPopupTitle.Controls["lblClose"] is MonoLabel)
        {
          lblClose = (MonoLabel)pnlPopupTitle.Controls["lblClose"];
        }

        ApplyStyle(kspnlPopup, pnlPopupTitle, new List<MonoLabel>{lblMinimize, lblClose});
      }
    }

    protected void ApplyStyle(MonoViews.Controls.KSPanel panel, MonoPanel title, List<MonoLabel> butons)
    {
      if (panel == null)
        return;

      panel.ApplyStyle();

      // RGB
      byte r = panel.BackColor.R;
      byte g = panel.BackColor.G;
      byte b = panel.BackColor.B;

      byte max = Math.Max(r, Math.Max(g, b));
      byte min = Math.Min(r, Math.Min(g, b));

      //HSV
      // H
      float h = panel.BackColor.GetHue();
      // S
      double s = max != 0 ? 1d - (1d*min/max) : 0;

      // Title->S+ V-
      byte v = Math.Max(r, Math.Max(g, b));
      // v is the HSV value on a 0–255 scale. Each of the three steps scales v by 0.9 and doubles
      // s, capped at 1. For the example above: title v 180, s 1, giving (180,0,0); TitleColor v
      // 162; buttons v 145.
      v = (byte)(v*0.9);

      s = (s*2);
      if (s > 1) s = 1;

      if (title != null) title.BackColor = GetRgbFromHsv(h, s, v);

      // Close->S++ V--
      v = (byte)(v * 0.9);

      s = (s*2);
      if (s > 1) s = 1;

      // TitleColor is only stored here, not applied to any control.
      TitleColor = GetRgbFromHsv(h, s, v);

      v = (byte)(v * 0.9);

      s = (s*2);
      if (s > 1) s = 1;

      // Buttons->S++ V--
      foreach (MonoLabel panelButon in butons)
      {
        if (panelButon != null) panelButon.ForeColor = GetRgbFromHsv(h, s, v);
      }
    }

    protected void FireFormMoved()
    {
      if (ReportManagerFormMoved != null && (!IsClosing || IsClosed))
      {
        ReportManagerFormMoved(this, EventArgs.Empty);
      }
    }

    protected void FormSizeChanged()
    {
      if (m_currentScreen == null)
        return;

      // Only the right edge is checked: a form wider than the gap is pulled left so it ends 2 px
      // inside the working area.
      if (m_x > m_currentScreen.WorkingArea.Left + m_currentScreen.WorkingArea.Width - Width - 2)
      {

        m_x = m_currentScreen.WorkingArea.Left + m_currentScreen.WorkingArea.Width - Width - 2;
        m_timerMain.Enabled = true;
      }
    }

    protected void SetWindowPosition(int? yPos)
    {
      if (m_currentScreen == null)
      {
        m_currentScreen = MonoScreen.FromPoint(Location);
      }

      // The target puts the right edge 2 px inside the working area, and the bottom 1 px above
      // yPos or the working-area bottom. The form starts at the working area's right edge, so it
      // slides in from the right. For left 0, width 1920 and Width 300, the target X is 1618 and
      // the start X is 1920.
      m_x = m_currentScreen.WorkingArea.Left + m_currentScreen.WorkingArea.Width - Width - 2;
      m_y = (yPos == null ? m_currentScreen.WorkingArea.Top + m_currentScreen.WorkingArea.Height : yPos.Value) - Height - 2 + 1;      
      Location = new Point {X = m_x + Width + 2, Y = m_y};
      m_timerMain.Enabled = true;
    }

    protected void Minimize()
    {
      // Listeners are told after the hide so they can rearrange the other popups.
      Hide();
      FireFormMoved();
    }

    private void TimerMainTick(object sender, EventArgs e)
    {
      if (Controls.Count == 0 || IsClosed)
        return;

      bool hasAnimation = false;

      // Snapping when within one step keeps Opacity from bouncing around the target.
      double delta = Math.Abs(Opacity - OpacityAnimated);
      if (delta > 0 && delta <= 0.05)
      {
        Opacity = OpacityAnimated;
      }

      if (Opacity < OpacityAnimated)
      {
        Opacity += 0.05;
        hasAnimation = true;
      }

      if (Opacity > OpacityAnimated)
      {
        Opacity -= 0.05;
        hasAnimation = true;
      }

      // Reaching 0.05 or less while fading out ends the animation by closing the window. IsClosed
      // is set first so a tick that is already queued returns at once.
      if (OpacityAnimated <= 0.05 && Opacity >= 0 && Opacity <= 0.05)
      {
        IsClosed = true;
        m_timerMain.Enabled = false;
        Close();
        FireFormMoved();
      }
      else
      {
        int dX = Math.Abs(Location.X - m_x);
        int dY = Math.Abs(Location.Y - m_y);

        // Gaps under 5 px are closed at once instead of by the square-root step.
        if (dX > 0 && dX < 5)
        {
          Left = m_x;
        }

        if (dY > 0 && dY < 5)
        {
          Top = m_y;
        }

        if (Location.X != m_x || Location.Y != m_y)
        {
          // k is the ratio of the two distances, so the longer axis moves faster; it is 1 when the
          // other axis is within 10 px. Each step is floor(sqrt(distance*k*10)). For dX 400 and dY
          // 100, X moves 126 px and Y moves 15 px, so the steps shrink near the target.
          double k = Math.Abs(dY <= 10 ? 1 : ((double)dX / dY));
          double fX = (m_x - Location.X) * k;
          int signX = Math.Sign(fX);
          fX = (int)Math.Sqrt(Math.Abs(fX * 10));

          k = Math.Abs(dX <= 10 ? 1 : ((double)dY / dX));
          double fY = (m_y - Location.Y) * k;
          int signY = Math.Sign(fY);
          fY = (int)Math.Sqrt(Math.Abs(fY * 10));

          Location = new Point(Location.X + (int)fX * signX, Location.Y + (int)fY * signY);
          Refresh();
          hasAnimation = true;
        }

        // The timer stops only after a tick that changed neither opacity nor position.
        if (!hasAnimation)
        {
          m_timerMain.Enabled = false;
        }
      }
    }

    private void TimerCloseTick(object sender, EventArgs e)
    {
      // With no controls, the method returns without disabling the timer, so it fires again after
      // another interval.
      if (Controls.Count == 0)
        return;

      // Setting the target to zero starts the fade-out, which ends in Close() inside
      // TimerMainTick.
      OpacityAnimated = 0;
      m_timerClose.Enabled = false;
    }

    /// <summary>
    /// Standard HSV to RGB with h in degrees, s from 0 to 1 and v from 0 to 255; hi picks the 60°
    /// sector and f the position within it.
    /// </summary>
    private static Color GetRgbFromHsv(float h, double s, byte v)
    {
      var hi = (int)(Math.Floor(h / 60f) % 6);
      var f = (h / 60f) - Math.Floor(h / 60f);

      var p = (int)(v * (1 - s));
      var q = (int)(v * (1 - f * s));
      var t = (int)(v * (1 - (1 - f) * s));

      switch (hi)
      {
        case 0:
          return Color.FromArgb(255, (int)v, t, p);
        case 1:
          return Color.FromArgb(255, q, (int)v, p);
        case 2:
          return Color.FromArgb(255, p, (int)v, t);
        case 3:
          return Color.FromArgb(255, p, q, (int)v);
        case 4:
          return Color.FromArgb(255, t, p, (int)v);
        case 5:
          return Color.FromArgb(255, (int)v, p, q);
        default:
          return Color.Transparent;
      }
    }

    protected void PopupFormMouseDown(object sender, MonoMouseEventArgs e)
    {
      if (e.Button == MonoMouseButtons.Left)
      {
        if (sender != this)
        {
          var c = (MonoControl)sender;
          // The offset is the negated press point in form coordinates; for a child control, the
          // child's location is subtracted too.
          m_mouseOffset = new Point(-e.X - c.Location.X, -e.Y - c.Location.Y);
        }
        else
        {
          m_mouseOffset = new Point(-e.X, -e.Y);
        }

        MovingX = Location.X;
        MovingY = Location.Y;
      }
    }

    protected void PopupFormMouseMove(object sender, MonoMouseEventArgs e)
    {
      if (e.Button == MonoMouseButtons.Left)
      {
        // This only flags a left-button drag; the form is not moved here.
        IsMoving = true;
      }
      
    }

    protected void PopupFormMouseUp(object sender, MonoMouseEventArgs e)
    {
      IsMoving = false;

      // The current position becomes the target so the timer does not pull the form back.
      m_x = Left;
      m_y = Top;

      // if the position was set to negative numbers we align it to a 2px padding
      if (Left < 0)
      {
        // The X and Y setters enable the timer, so the form glides back to a 2 px margin.
        X = 2;
        Y = Location.Y;
      }
      
      if (Top < 0)
      {
        Y = 2;
        if(Left > 0)
          X = Location.X;
      }

      // A form whose top is lower than one form height above the working-area bottom is moved up
      // to end 2 px above it.
      if (Top > m_currentScreen.WorkingArea.Top + m_currentScreen.WorkingArea.Height - Height)
      {
        Y = m_currentScreen.WorkingArea.Top + m_currentScreen.WorkingArea.Height - Height - 2;
        if (Left > 0)
          X = Location.X;
      }

      FireFormMoved();
    }
  }
}

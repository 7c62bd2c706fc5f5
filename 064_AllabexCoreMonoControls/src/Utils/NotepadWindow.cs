/*
 * A small GTK text editor window with a File menu on a toolbar above a word-wrapping TextView over
 * one TextBuffer. m_openedTextFile holds the path that Open and the close prompt write back to.
 * m_changed is set by the buffer's Changed handler and cleared after each load. Menu items carry a
 * string tag in their Data that MenuItemActivated switches on, and a key handler adds Ctrl
 * shortcuts.
 */
using Gdk;
using Gtk;
using System;
using System.Linq;
using System.Text;

namespace Allabex.Core.MonoControls.Utils
{
    public class NotepadWindow : Gtk.Window
    {
        #region Fields

        private ScrolledWindow m_scrolladWindow;
        private TextTagTable m_textTagTable;
        private TextBuffer m_textBuffer;
        private TextView m_textView;
        private global::Gtk.Toolbar m_toolbar;

        /// <summary>
        /// Null when the text belongs to no file, and callers skip Save in that case.
        /// </summary>
        private string m_openedTextFile;
        private bool m_changed;

        #endregion

        #region Конструкторы

        public NotepadWindow()
            : base("Безымянный - Блокнот")
        {
            this.InitializeComponent();
            this.Resize(640, 480);
            // Centres the window by taking half the screen size minus half of 640x480, so on a
            // 1920x1080 screen it lands at (640, 300).
            this.Move(this.Screen.Width / 2 - 320, this.Screen.Height / 2 - 240);
            this.DeleteEvent += NotepadDeleteEvent;
            this.m_changed = false;
        }

        public NotepadWindow(string fileName)
            : base(fileName + " - Блокнот")
        {
            this.InitializeComponent();
            this.Resize(640, 480);
            this.Move(this.Screen.Width / 2 - 320, this.Screen.Height / 2 - 240);
            this.DeleteEvent += NotepadDeleteEvent;

            if (!string.IsNullOrEmpty(fileName))
            {
                if (System.IO.File.Exists(fileName))
                {
                    this.m_openedTextFile = fileName;
                    // ReadAllText without an encoding checks for a byte order mark and otherwise
                    // reads UTF-8, whereas Open passes Encoding.Default.
                    this.m_textBuffer.Text = System.IO.File.ReadAllText(fileName);
                }
            }

            // Loading the text fired Changed, so the flag is cleared here so that the freshly
            // loaded file counts as unedited.
            this.m_changed = false;
        }

        #endregion

        #region Методы и события

        public void Open(string fileName)
        {
            // The open file is written back before switching, whether or not it was edited, and
            // even if the new path then turns out not to exist.
            if (!string.IsNullOrEmpty(this.m_openedTextFile))
            {
                this.Save();
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                if (System.IO.File.Exists(fileName))
                {
                    this.m_openedTextFile = fileName;
                    this.m_textBuffer.Text = System.IO.File.ReadAllText(fileName, System.Text.Encoding.Default);
                    this.m_changed = false;
                }
            }
        }

        private void Save()
        {
            // Replaces the file with the whole buffer in Encoding.Default. Callers check first
            // that a path exists.
            System.IO.File.WriteAllText(this.m_openedTextFile, this.m_textBuffer.Text, System.Text.Encoding.Default);
        }

        public void New()
        {
            // The new text belongs to no file, so neither Open nor closing writes it over the last
            // one; the Changed event marks the cleared buffer as edited.
            this.m_openedTextFile = null;
            this.m_textBuffer.Text = string.Empty;
        }

        #endregion

        #region Компонент

        private void NotepadDeleteEvent(object o, DeleteEventArgs args)
        {
            // Only an edited buffer prompts before the window closes.
            if (this.m_changed)
            {
                MessageDialog md = new MessageDialog(this,
                                DialogFlags.Modal, MessageType.Warning,
                                ButtonsType.None, "Исходный текст был изменен. Сохранить изменения?");

                md.AddButton("Да", ResponseType.Yes);
                md.AddButton("Нет", ResponseType.No);

                // Any answer but Yes, including dismissing the dialog, discards the edits. Yes
                // with no file path also saves nothing.
                ResponseType rt = (ResponseType)md.Run();
                if (rt == ResponseType.Yes)
                {
                    if (!string.IsNullOrEmpty(this.m_openedTextFile))
                    {
                        this.Save();
                    }
                }

                // args.RetVal is left unset, so the window still closes after the dialog.
                md.Destroy();
            }
        }

        /// <summary>
        /// Builds a text-only toolbar whose File button menu holds tagged New, Open, Save, Save As
        /// and Exit items, with Ctrl+O bound to Open through a window accelerator group. Below it
        /// goes a TextView in a scrolled window that takes all the height the toolbar leaves. The
        /// buffer's Changed handler is attached here, before any text is loaded.
        /// </summary>
        void InitializeComponent()
        {
            Gtk.VBox vbox1 = new Gtk.VBox(false, 0);

            Gtk.Toolbar toolbar = new Gtk.Toolbar()
            {
                ToolbarStyle = Gtk.ToolbarStyle.Text,
                Visible = true,
                ChildVisible = true
            };
            this.m_toolbar = toolbar;

            Gtk.MenuToolButton tbFile = new Gtk.MenuToolButton(
                new Gtk.Image(Gtk.Stock.File, Gtk.IconSize.SmallToolbar), "Файл") { Visible = true };
            tbFile.MnemonicActivate(true);

            #region Меню "Файл"

            Gtk.AccelGroup accelFileMenuItems = new Gtk.AccelGroup();
            this.AddAccelGroup(accelFileMenuItems);

            Gtk.Menu menuFile = new Gtk.Menu() { Visible = true };

            Gtk.MenuItem miNew = new Gtk.MenuItem("Создать") { Visible = true };
            miNew.Data.Add("Tag", "New");
            miNew.Activated += MenuItemActivated;
            menuFile.Append(miNew);

            Gtk.MenuItem miOpen = new Gtk.MenuItem("Открыть") { Visible = true };
            miOpen.AddAccelerator("activate", accelFileMenuItems, new AccelKey(Gdk.Key.O, ModifierType.ControlMask, AccelFlags.Visible));
            miOpen.Data.Add("Tag", "Open");
            miOpen.Activated += MenuItemActivated;
            menuFile.Append(miOpen);

            Gtk.MenuItem miSave = new Gtk.MenuItem("Сохранить") { Visible = true };
            miSave.Data.Add("Tag", "Save");
            miSave.Activated += MenuItemActivated;
            menuFile.Append(miSave);

            Gtk.MenuItem miSaveAs = new Gtk.MenuItem("Сохранить как...") { Visible = true };
            miSaveAs.Data.Add("Tag", "SaveAs");
            miSaveAs.Activated += MenuItemActivated;
            menuFile.Append(miSaveAs);

            menuFile.Append(new Gtk.SeparatorMenuItem() { Visible = true });

            Gtk.MenuItem miExit = new Gtk.MenuItem("Выход") { Visible = true };
            miExit.Data.Add("Tag", "Exit");
            miExit.Activated += MenuItemActivated;
            menuFile.Append(miExit);

            #endregion

            tbFile.Menu = menuFile;

            this.m_toolbar.Add(tbFile);

            this.m_textTagTable = new TextTagTable();
            this.m_textBuffer = new TextBuffer(this.m_textTagTable);
            this.m_textBuffer.Changed += (a, b) => { this.m_changed = true; };
            this.m_textView = new TextView(this.m_textBuffer) { LeftMargin = 5, WrapMode = WrapMode.WordChar };
            this.m_textView.KeyPressEvent += TextViewKeyPressEvent;

            this.m_scrolladWindow = new ScrolledWindow();
            this.m_scrolladWindow.Add(this.m_textView);

            vbox1.PackStart(this.m_toolbar, false, false, 0);
            vbox1.PackStart(this.m_scrolladWindow, true, true, 0);
            vbox1.ShowAll();

            this.Add(vbox1);
        }

        /// <summary>
        /// Обработчик событий вызова меню.
        /// </summary>
        /// <param name="sender">Пункт меню.</param>
        /// <param name="e">Параметры события вызова меню.</param>
        private void MenuItemActivated(object sender, EventArgs e)
        {
            Gtk.MenuItem mi = sender as Gtk.MenuItem;
            if (mi != null)
            {
                var miTag = mi.Data["Tag"];
                if (miTag != null)
                {
                    string tag = miTag.ToString();
                    if (tag != null)
                    {
                        switch (tag)
                        {
                            case "New":
                                this.New();
                                break;
                            case "Open":
                                {
                                    // Only *.txt files are listed, and the chosen file is opened
                                    // only when OK is pressed.
                                    Gtk.FileFilter filter = new Gtk.FileFilter() { };
                                    filter.AddPattern("*.txt");

                                    var chooser = new Gtk.FileChooserDialog("Открыть файл", this, Gtk.FileChooserAction.Open)
                                    {
                                        Filter = filter
                                    };

                                    chooser.AddButton("OK", Gtk.ResponseType.Ok);
                                    chooser.AddButton("Отмена", Gtk.ResponseType.Cancel);

                                    var r = chooser.Run();

                                    if (r == (int)Gtk.ResponseType.Ok)
                                        this.Open(chooser.Filename);

                                    // Run does not close the chooser, so it is destroyed whatever
                                    // the response.
                                    chooser.Destroy();
                                }

                                break;
                            case "Save":
                                break;
                            case "SaveAs":
                                break;
                            case "Exit":
                                {
                                    // Destroy does not raise the delete event, so Exit closes the
                                    // window without the unsaved-changes prompt.
                                    this.Destroy();
                                }

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ConnectBefore makes this handler run ahead of the TextView's own key handling.
        /// </summary>
        [GLib.ConnectBefore()]
        private void TextViewKeyPressEvent(object sender, Gtk.KeyPressEventArgs args)
        {
            // The check uses exact equality, so only Ctrl on its own matches. If Shift or any
            // other modifier bit is also set in State, none of the shortcuts fire.
            if (args.Event.State == Gdk.ModifierType.ControlMask)
            {
                // Masking with KeyCode drops the modifier bits before the key is compared with the
                // codes below.
                switch ((int)(MonoKeysConverter.FromGdk(args.Event) & MonoKeys.KeyCode))
                {
                    // Ctrl + A
                    case 65:
                        // Выделить всё
                        m_textBuffer.SelectRange(m_textBuffer.StartIter, m_textBuffer.EndIter);
                        break;
                    // Ctrl + X
                    case 88:
                        // Вырезать в буфер обмена выделенный текст
                        GLib.Signal.Emit(m_textView, "cut-clipboard");
                        break;
                    // Ctrl + C
                    case 67:
                        // Копировать в буфер обмена выделенный текст
                        GLib.Signal.Emit(m_textView, "copy-clipboard");
                        break;
                    // Ctrl + V
                    case 86:
                        // Вставить текст из буфера обмена в точку вставки
                        GLib.Signal.Emit(m_textView, "paste-clipboard");
                        break;
                }
            }
        }

        #endregion
    }
}

/*
 * Lets the user pick an icon from images embedded in a .NET assembly, or from the icon associated
 * with any other file, and fills a 32x32 image list with them. The file and bookmark constructors
 * first resolve a source path. If the given file does not exist, they fall back to the resource
 * library in the startup directory. InitializeControls then shows that path and Fill loads it
 * through GetImageList, and the browse button swaps in a new file and loads from it. The two
 * static GetImage overloads resolve a single bookmark image without opening the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Reflection;
using Allabex.Core.ResourceProvider;

namespace Allabex.Core.MonoViews.Forms
{
    public class FormChangeIcon : BaseForm
    {
        /// <summary>
        /// File name of the fallback icon library. It is joined to the startup path when no usable
        /// file is given, and GetImageList compares file names against it case-insensitively to
        /// keep only 32-pixel entries.
        /// </summary>
        private const string FILEICON = "Allabex.Core.Resources.dll";
        private const string DEFAULT_IMAGE_NAME = "warning";
        /// <summary>
        /// Loaded once when the type is initialized and shared by every GetImage call as the result
        /// when nothing else loads.
        /// </summary>
        private static readonly Image DEFAULT_IMAGE = ResourceProvider.ResourceProvider.LoadImage(DEFAULT_IMAGE_NAME);
        /// <summary>
        /// Path currently shown and searched; set by the file and bookmark constructors and
        /// replaced whenever the browse dialog returns a name.
        /// </summary>
        private string m_pathReview;

        public string NewIcon
        {
            get { return m_newIcon; }
            set { m_newIcon = value; }
        }

        private string m_newIcon;
        private readonly BookmarkItem m_desktopItem;
        private IContainer components = null;
        private MonoLabel label2;
        private MonoImageList ilIcon;
        private KSPanel ksPanel1;
        private MonoButton btnAddress;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor txtAddress;
        private MonoLabel label1;
        private MonoButton btnOK;
        private MonoButton btnCancel;

        public FormChangeIcon()
        {
            InitializeComponent();
            Initialize();
        }

        public FormChangeIcon(String file)
        {
            InitializeComponent();
            Initialize();

            // File.Exists returns false for a missing, empty or null path, so any of these falls
            // back to the library beside the executable.
            m_pathReview = !File.Exists(file) ? Path.Combine(Allabex.Core.ApplicationContext.Current.StartupPath, FILEICON) : file;
            InitializeControls();
        }

        public FormChangeIcon(BookmarkItem item)
        {
            InitializeComponent();
            Initialize();

            m_desktopItem = item;
            // item must not be null, since its ResourceImagePath is read here; a bookmark with no
            // resource path ends up pointing at the fallback library.
            m_pathReview = !File.Exists(item.ResourceImagePath) ? Path.Combine(Allabex.Core.ApplicationContext.Current.StartupPath, FILEICON) : item.ResourceImagePath;
            InitializeControls();
        }

        /// <summary>
        /// Инициализирует компоненты формы
        /// </summary>
        private void InitializeControls()
        {
            txtAddress.Text = m_pathReview;
            Fill();
        }

        private void Fill()
        {
            if (m_desktopItem == null)
            {
                GetImageList(m_pathReview);
            }
            else if(String.IsNullOrEmpty(m_desktopItem.ResourceImagePath))
            {
                GetImageList(Path.Combine(Allabex.Core.ApplicationContext.Current.StartupPath, FILEICON));
            }
            else
            {
                GetImageList(m_pathReview);
            }
        }

        private void LvIconDoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(sender, e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_newIcon = null;
            Close();
        }

        private void btnAddress_Click(object sender, EventArgs e)
        {
            // The dialog opens in the folder of the current path. The name is checked instead of
            // the dialog's result, so any non-empty name is shown and stored even for a missing
            // file, while loading runs only for an existing one.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Path.GetDirectoryName(m_pathReview);
            ofd.ShowDialog();
            if (!String.IsNullOrEmpty(ofd.FileName))
            {
                txtAddress.Text = ofd.FileName;
                m_pathReview = ofd.FileName;
                if (File.Exists(ofd.FileName))
                {
                    Allabex.Core.MonoControls.Application.DoEvents();
                    MonoCursor.Current = MonoCursors.WaitMonoCursor;
                    try
                    {
                        GetImageList(ofd.FileName);
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    finally
                    {
                        // GetImageList catches only BadImageFormatException, so the default cursor
                        // is restored here whatever happens.
                        MonoCursor.Current = MonoCursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Adds images to ilIcon without clearing it first. A file that is not a managed assembly
        /// makes LoadFile throw BadImageFormatException, and then only its associated icon is
        /// added, keyed by the file name without extension.
        /// </summary>
        public void GetImageList(String file)
        {
            try
            {
                Assembly asm = Assembly.LoadFile(file);
                if (asm != null)
                {
                    String[] manresourcesnames = asm.GetManifestResourceNames();

                    foreach (String resourcename in manresourcesnames)
                    {
                        // Only resource names ending in .png, .jpg or .ico are used; the
                        // comparison is case-sensitive.
                        if (resourcename.EndsWith(@".png") || resourcename.EndsWith(@".jpg") || resourcename.EndsWith(@".ico"))
                        {
                            try
                            {
                                //Убираем расширение из ресурса
                                String normResourceName = resourcename.Remove(resourcename.LastIndexOf("."));
                                // In the library, A.B.folder32.png becomes A.B.folder32 after the
                                // extension is removed, ends in 32 and is kept, while
                                // A.B.folder.png becomes A.B.folder and is skipped; other files
                                // keep every matching image.
                                if (Path.GetFileName(file).ToLower() == FILEICON.ToLower() && !normResourceName.EndsWith("32"))
                                {
                                    //Для dll со значками заполняем только 32x32
                                    continue;
                                }
                                // The key is the last dot-separated segment, so A.B.folder32
                                // becomes folder32, which is also the name passed to
                                // ReflectionHelper.LoadImage.
                                normResourceName = normResourceName.Substring(normResourceName.LastIndexOf(".") + 1);
                                Image img = ReflectionHelper.LoadImage(asm, normResourceName);

                                ilIcon.Images.Add(normResourceName, img);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (BadImageFormatException)
            {
                Icon ic = Icon.ExtractAssociatedIcon(file);
                String key = Path.GetFileNameWithoutExtension(file);
                ilIcon.Images.Add(key, ic);
            }
        }

        /// <summary>
        /// Returns DEFAULT_IMAGE when nothing loads. warningImage is true only when the file loaded
        /// as an assembly but no usable image came from it.
        /// </summary>
        public static Image GetImage(String file, String nameImage, out Boolean warningImage)
        {
            Image img = DEFAULT_IMAGE;
            warningImage = false;
            try
            {
                // Only BadImageFormatException is caught, so other failures of LoadFile, such as a
                // missing file, reach the caller.
                Assembly asm = Assembly.LoadFile(file);
                if (asm != null)
                {
                    img = ReflectionHelper.LoadImage(asm, nameImage);
                    warningImage = img == null;
                }
            }
            catch (BadImageFormatException)
            {
                // A non-assembly file yields its associated icon as a bitmap, and warningImage
                // stays false.
                Icon ic = Icon.ExtractAssociatedIcon(file);
                if (ic!=null)
                    img = ic.ToBitmap();
            }
            return img;
        }

        /// <summary>
        /// item must not be null. Without a resource path, item.Image names a resource-provider
        /// image, and for a large image the name with 32 appended is tried first. For example,
        /// folder looks up folder32 and falls back to folder when that returns null.
        /// </summary>
        public static Image GetImage(BookmarkItem item, Boolean largeImage)
        {
            if (String.IsNullOrEmpty(item.ResourceImagePath))
            {
                String defImage = item.Image;
                if (largeImage)
                {
                    Image img32 = ResourceProvider.ResourceProvider.LoadImage(defImage + "32");
                    return img32 ?? ResourceProvider.ResourceProvider.LoadImage(defImage);
                }
                return ResourceProvider.ResourceProvider.LoadImage(defImage);
            }
            Boolean warningImage;
            Image img = GetImage(item.ResourceImagePath, item.Image, out warningImage);
            // When the assembly yielded no image (warningImage true), the bookmark's DefaultIcon
            // is returned instead of the loaded image.
            return !warningImage ? img : ResourceProvider.ResourceProvider.LoadImage(item.DefaultIcon);
        }

        /// <summary>
        /// ilIcon was created on the components container, so disposing components also disposes
        /// the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.label2 = new MonoLabel();
            this.ilIcon = new MonoImageList(this.components);
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.btnOK = new MonoButton();
            this.btnCancel = new MonoButton();
            this.btnAddress = new MonoButton();
            this.txtAddress = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.label1 = new MonoLabel();
            this.ksPanel1.SuspendLayout();
            this.SuspendLayout();

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Выбрать значок из следующего списка:";

            this.ilIcon.ColorDepth = MonoColorDepth.Depth8;
            this.ilIcon.ImageSize = new System.Drawing.Size(32, 32);
            this.ilIcon.TransparentColor = System.Drawing.Color.Transparent;

            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.btnOK);
            this.ksPanel1.Controls.Add(this.btnCancel);
            this.ksPanel1.Controls.Add(this.btnAddress);
            this.ksPanel1.Controls.Add(this.txtAddress);
            this.ksPanel1.Controls.Add(this.label1);
            this.ksPanel1.Controls.Add(this.label2);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(350, 287);
            this.ksPanel1.TabIndex = 7;

            this.btnOK.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnOK.Location = new System.Drawing.Point(182, 252);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnCancel.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Bottom | MonoAnchorStyles.Right);
            this.btnCancel.DialogResult = MonoDialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(263, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.btnAddress.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
            this.btnAddress.Location = new System.Drawing.Point(263, 28);
            this.btnAddress.Name = "btnAddress";
            this.btnAddress.Size = new System.Drawing.Size(75, 23);
            this.btnAddress.TabIndex = 9;
            this.btnAddress.Text = "Обзор...";
            this.btnAddress.Click += new System.EventHandler(this.btnAddress_Click);

            this.txtAddress.Anchor = (MonoAnchorStyles)(MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right);
            this.txtAddress.Location = new System.Drawing.Point(12, 29);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(239, 20);
            this.txtAddress.TabIndex = 8;

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(192, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Искать значки в следующем файле:";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.btnCancel;
            this.Size = new System.Drawing.Size(350, 287);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormChangeIcon";
            this.StartPosition = MonoFormStartPosition.CenterScreen;
            this.Text = "Сменить значок";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

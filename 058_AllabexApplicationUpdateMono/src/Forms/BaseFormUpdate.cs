/*
 * Builds the fixed-size update dialog in code. At the top are the current and new version rows, a
 * history link and two progress icons. Below them are a read-only protocol text box, a group box
 * of download readouts (file name, progress bar, files done, time left, speed) and a bottom panel
 * with the Update and Cancel buttons. The constructor only lays out the controls and wires no
 * events. The fields are protected so a derived form can fill them and react to them. Captions are
 * in Russian.
 */
using System.Drawing;
using Allabex.ApplicationUpdate.Mono.Controls;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
    /// <summary>
    /// Разметка окна обновления: версии, протокол, ход загрузки файлов и кнопки.
    /// Логику задает производный класс (<see cref="FormUpdate"/>).
    /// </summary>
    public class BaseFormUpdate : MonoForm
    {
        protected MonoLabel lblCurrentVersionCaption;
        protected MonoLabel lblCurrentVersion;
        protected MonoLabel lblLabel;
        /// <summary>
        /// lblNewVersion and cmbVersions share the second row at x 135 and width 150, at y 38 and y
        /// 35. The label starts hidden, so the combo is what shows there.
        /// </summary>
        protected MonoLabel lblNewVersion;
        protected MonoComboEditor cmbVersions;
        protected MonoLinkLabel btnHistory;
        /// <summary>
        /// pbProgress and pbProgressStop are stacked at the same 32x32 spot at (465, 12).
        /// </summary>
        protected MonoPictureBox pbProgress;
        protected MonoPictureBox pbProgressStop;
        /// <summary>
        /// A RichTextBoxExt, not a Mono control, holding the read-only update log.
        /// </summary>
        protected RichTextBoxExt rtbProtocol;
        protected MonoGroupBox groupBox;
        protected MonoLabel lblDownloadFileName;
        protected MonoProgressBar progressDownload;
        protected MonoLabel lblDownloadedFilesCaption;
        protected MonoLabel lblDownloadedFiles;
        protected MonoLabel lblTimeLeftCaption;
        protected MonoLabel lblTimeLeft;
        protected MonoLabel lblSpeedCaption;
        protected MonoLabel lblSpeed;
        protected MonoPanel panel1;
        protected MonoButton btnUpdate;
        protected MonoButton btnCancel;

        /// <summary>
        /// Создает экземпляр класса <see cref="BaseFormUpdate"/>.
        /// </summary>
        public BaseFormUpdate()
        {
            // All controls exist and are placed once construction finishes. Nothing here sets
            // their values or handlers.
            InitializeLayout();
        }

        private void InitializeLayout()
        {
            // Every control is created before any property is set, because the containers below
            // add children that must already exist.
            this.lblCurrentVersionCaption = new MonoLabel();
            this.lblCurrentVersion = new MonoLabel();
            this.lblLabel = new MonoLabel();
            this.lblNewVersion = new MonoLabel();
            this.cmbVersions = new MonoComboEditor();
            this.btnHistory = new MonoLinkLabel();
            this.pbProgress = new MonoPictureBox();
            this.pbProgressStop = new MonoPictureBox();
            this.rtbProtocol = new RichTextBoxExt();
            this.groupBox = new MonoGroupBox();
            this.lblDownloadFileName = new MonoLabel();
            this.progressDownload = new MonoProgressBar();
            this.lblDownloadedFilesCaption = new MonoLabel();
            this.lblDownloadedFiles = new MonoLabel();
            this.lblTimeLeftCaption = new MonoLabel();
            this.lblTimeLeft = new MonoLabel();
            this.lblSpeedCaption = new MonoLabel();
            this.lblSpeed = new MonoLabel();
            this.panel1 = new MonoPanel();
            this.btnUpdate = new MonoButton();
            this.btnCancel = new MonoButton();
            // Layout is suspended on both containers and the form while bounds are set one by one.
            // Each suspend is paired with a ResumeLayout at the end of the method.
            this.groupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // lblCurrentVersionCaption
            //
            this.lblCurrentVersionCaption.Location = new Point(12, 12);
            this.lblCurrentVersionCaption.Name = "lblCurrentVersionCaption";
            this.lblCurrentVersionCaption.Size = new Size(120, 17);
            this.lblCurrentVersionCaption.Text = "Текущая версия:";
            //
            // lblCurrentVersion
            //
            this.lblCurrentVersion.Location = new Point(135, 12);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new Size(150, 17);
            //
            // lblLabel
            //
            this.lblLabel.Location = new Point(12, 38);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new Size(120, 17);
            this.lblLabel.Text = "Новая версия:";
            //
            // lblNewVersion
            //
            this.lblNewVersion.Location = new Point(135, 38);
            this.lblNewVersion.Name = "lblNewVersion";
            this.lblNewVersion.Size = new Size(150, 17);
            // Hidden at start, so the version combo in the same place is the visible one.
            this.lblNewVersion.Visible = false;
            //
            // cmbVersions
            //
            this.cmbVersions.Location = new Point(135, 35);
            this.cmbVersions.Name = "cmbVersions";
            this.cmbVersions.Size = new Size(150, 21);
            //
            // btnHistory
            //
            this.btnHistory.Location = new Point(300, 38);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.Size = new Size(140, 17);
            this.btnHistory.Text = "История изменений";
            //
            // pbProgress
            //
            this.pbProgress.Location = new Point(465, 12);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new Size(32, 32);
            //
            // pbProgressStop
            //
            this.pbProgressStop.Location = new Point(465, 12);
            this.pbProgressStop.Name = "pbProgressStop";
            this.pbProgressStop.Size = new Size(32, 32);
            //
            // rtbProtocol
            //
            this.rtbProtocol.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.rtbProtocol.Location = new Point(12, 62);
            this.rtbProtocol.Name = "rtbProtocol";
            this.rtbProtocol.ReadOnly = true;
            this.rtbProtocol.Size = new Size(485, 170);
            //
            // groupBox
            //
            this.groupBox.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            // The readouts become children of the group box, so their locations below are relative
            // to the box, not to the form.
            this.groupBox.Controls.Add(this.lblDownloadFileName);
            this.groupBox.Controls.Add(this.progressDownload);
            this.groupBox.Controls.Add(this.lblDownloadedFilesCaption);
            this.groupBox.Controls.Add(this.lblDownloadedFiles);
            this.groupBox.Controls.Add(this.lblTimeLeftCaption);
            this.groupBox.Controls.Add(this.lblTimeLeft);
            this.groupBox.Controls.Add(this.lblSpeedCaption);
            this.groupBox.Controls.Add(this.lblSpeed);
            this.groupBox.Location = new Point(12, 142);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(485, 95);
            this.groupBox.Text = "Загрузка файлов";
            //
            // lblDownloadFileName
            //
            this.lblDownloadFileName.Location = new Point(8, 18);
            this.lblDownloadFileName.Name = "lblDownloadFileName";
            this.lblDownloadFileName.Size = new Size(468, 17);
            // With wrapping off, a long file name stays on its single 17-pixel line instead of
            // spilling into the progress bar below.
            this.lblDownloadFileName.WrapText = false;
            //
            // progressDownload
            //
            this.progressDownload.Location = new Point(8, 38);
            this.progressDownload.Name = "progressDownload";
            this.progressDownload.Size = new Size(468, 16);
            //
            // lblDownloadedFilesCaption, lblDownloadedFiles
            //
            this.lblDownloadedFilesCaption.Location = new Point(8, 60);
            this.lblDownloadedFilesCaption.Size = new Size(75, 17);
            this.lblDownloadedFilesCaption.Text = "Загружено:";
            this.lblDownloadedFiles.Location = new Point(85, 60);
            this.lblDownloadedFiles.Name = "lblDownloadedFiles";
            this.lblDownloadedFiles.Size = new Size(140, 17);
            //
            // lblTimeLeftCaption, lblTimeLeft
            //
            this.lblTimeLeftCaption.Location = new Point(230, 60);
            this.lblTimeLeftCaption.Size = new Size(70, 17);
            this.lblTimeLeftCaption.Text = "Осталось:";
            this.lblTimeLeft.Location = new Point(300, 60);
            this.lblTimeLeft.Name = "lblTimeLeft";
            this.lblTimeLeft.Size = new Size(176, 17);
            //
            // lblSpeedCaption, lblSpeed
            //
            this.lblSpeedCaption.Location = new Point(8, 76);
            this.lblSpeedCaption.Size = new Size(75, 17);
            this.lblSpeedCaption.Text = "Скорость:";
            this.lblSpeed.Location = new Point(85, 76);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new Size(140, 17);
            //
            // panel1
            //
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.btnCancel);
            // Docking to the bottom makes the panel span the form's width along its bottom edge.
            // Its height of 40 holds the 25-pixel buttons at y 8.
            this.panel1.Dock = MonoDockStyle.Bottom;
            this.panel1.Location = new Point(0, 242);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(509, 40);
            //
            // btnUpdate
            //
            this.btnUpdate.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            // Both buttons are anchored bottom-right. Update spans x 335 to 415 and Cancel spans
            // 420 to 500, leaving 9 pixels to the panel's 509-pixel right edge.
            this.btnUpdate.Location = new Point(335, 8);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(80, 25);
            this.btnUpdate.Text = "Обновить";
            //
            // btnCancel
            //
            this.btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnCancel.Location = new Point(420, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 25);
            this.btnCancel.Text = "Отмена";
            //
            // BaseFormUpdate
            //
            this.Controls.Add(this.lblCurrentVersionCaption);
            this.Controls.Add(this.lblCurrentVersion);
            this.Controls.Add(this.lblLabel);
            this.Controls.Add(this.lblNewVersion);
            this.Controls.Add(this.cmbVersions);
            this.Controls.Add(this.btnHistory);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.pbProgressStop);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.rtbProtocol);
            this.Controls.Add(this.panel1);
            // With a fixed dialog border and no maximize or minimize box, the user cannot resize
            // the window. It opens centered on the screen.
            this.FormBorderStyle = MonoFormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = MonoFormStartPosition.CenterScreen;
            // The title keeps a {0} placeholder that this method never fills.
            this.Text = "Обновление {0}";
            // Containers resume before the form. Passing false applies the pending layout at the
            // next layout pass, not at once.
            this.groupBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

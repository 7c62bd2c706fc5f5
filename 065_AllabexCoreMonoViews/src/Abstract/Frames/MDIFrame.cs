/*
 * Shows a form frame as an MDI child inside a MonoMdiClient, where the form's tab carries the icon
 * and the loading animation. CreateHostForm builds an MDIChildHostForm from the FormFrameInfo.
 * Show makes the form visible when the base class leaves it hidden. StartAnimation, StopAnimation
 * and SetIcon look up the tab from the form on each call.
 */
using System.Drawing;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoViews.Abstract.HostForm;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// MDI-окно MONO. Предназначается для отображения дочерних фреймов-документов.
	/// </summary>
	public class MDIFrame : FormFrame
	{
		public override FrameType FrameType
		{
			get
			{
				return FrameType.MDIChild;
			}
		}

		/// <summary>
		/// Создает новый фрейм документа.
		/// </summary>
		public MDIFrame()
			: base()
		{

		}

		/// <summary>
		/// Применяет общие параметры фрейма из объекта.
		/// </summary>
		public override void ApplyFrameInfo(FrameInfo frameInfo)
		{
			base.ApplyFrameInfo(frameInfo);
			FormFrameInfo info = (FormFrameInfo)frameInfo;

			if (info != null)
			{
				if (!Equals(frameInfo.Icon, null))
				{
					// The base class already sets the form's icon; this also puts a bitmap of it
					// on the tab header.
					SetIcon(info.Icon.ToBitmap());
				}
			}
		}

		protected override void SetCloseBox(bool newCloseBox)
		{
			base.SetCloseBox(newCloseBox);
		}

		protected override HostForm.HostForm CreateHostForm(FrameInfo frameInfo)
		{
			return new MDIChildHostForm((FormFrameInfo)frameInfo);
		}
		
		//Переопределяем для особой логики
		public override void Show(ViewShowMode viewShowMode)
		{
			base.Show(viewShowMode);

			// base.Show only acts on a visible form, so a hidden form is first shown here.
			if (!HostForm.Visible)
			{
				HostForm.Show();
			}

            
		}

		public override void StartAnimation()
		{
            if (HostForm != null && m_animatedImage == null)
            {
                // Animation needs the form to sit in a MonoMdiClient that has a tab for it;
                // otherwise nothing happens.
                if(HostForm.Parent != null && HostForm.Parent is MonoMdiClient)
                {
                    var client = (MonoMdiClient)HostForm.Parent;
                    var tab = client.Controls.TabFromForm(HostForm);
                    if(tab != null)
                    {
                        var image = ImageUtils.Clone2(ResourceProvider.ResourceProvider.LoadImage("ajax-loader4.gif"));
                        var g = ImageAnimator.CanAnimate(image);
                        image.Tag = g;
                        // The loader goes into the tab's Animation slot only if ImageAnimator can
                        // animate it; the result is also kept in the image's Tag.
                        if (g)
                        {
                            // m_animatedImage is set here so StartAnimation does not add a loader
                            // again and StopAnimation restores the icon.
                            m_animatedImage = image;
                            tab.Header.Animation = image;
                        }
                    }
                }
            }
		}

		public override void StopAnimation(Image image)
		{
            if (m_animatedImage != null)
            {
                // Restores the tab image only after a started animation.
                SetIcon(image);
                m_animatedImage = null;
            }
		}

        public override void SetIcon(Image image)
        {
            if (HostForm != null)
            {
                // Expects the form's parent to be a MonoMdiClient; the tab's Image is set only
                // when the client has a tab for the form.
                var client = (MonoMdiClient) HostForm.Parent;
                var tab = client.Controls.TabFromForm(HostForm);
                if (tab != null)
                {
                    tab.Header.Image = image;
                }
            }
        }
	}
}

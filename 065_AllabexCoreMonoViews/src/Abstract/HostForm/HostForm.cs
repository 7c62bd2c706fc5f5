#if __MonoCS__
using System;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Core.MonoViews.Abstract.HostForm
{

	/// <summary>
	/// Класс, формы которые можно показывать в Host-ах, а не только в своем окне. например в Tabs
	/// </summary>
	public abstract class HostForm : NestedForm
    {
		/// <summary>
		/// Gets or sets the host container.
		/// </summary>
		/// <value>
		/// The host container.
		/// </value>
		public MonoHostContainer.MonoHostContainer HostContainer
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Создает экземпляр класса <see cref="HostForm"/>.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		/// <param name="frameType">The frame type.</param>
		protected HostForm(FormFrameInfo frameInfo, FrameType frameType)
		{
			FormUtils.StoreFrameInfo(this, frameInfo);

			Controls.Add(HostContainer = new MonoFrameHostContainer(frameType) { Dock = MonoDockStyle.Fill });
		}

		/// <summary>
		/// Установить стиль границ окна. Public, чтобы поддержать возможность изменить
		/// стиль для уже созданной формы.
		/// </summary>
		public virtual MonoFormBorderStyle FormBorderStyleResolved
		{
			get { return FormBorderStyle; }
			set { FormBorderStyle = value; }
		}

		/// <summary>
		/// Установить минимальный размер окна. Public, чтобы поддержать возможность изменить
		/// минимальный размер окна для уже созданной формы.
		/// </summary>
		public virtual System.Drawing.Size MinimumSizeResolved
		{
			get { return MinimumSize; }
			set { MinimumSize = value; }
		}

		/// <summary>
		/// Установить максимальный размер окна. Public, чтобы поддержать возможность изменить
		/// максимальный размер окна для уже созданной формы.
		/// </summary>
		public virtual System.Drawing.Size MaximumSizeResolved
		{
			get { return MaximumSize; }
			set { MaximumSize = value; }
		}

		/// <summary>
		/// Установить минимальный размер окна для автоскроллинга. Public, чтобы поддержать возможность изменить
		/// минимальный размер окна для автоскроллинга для уже созданной формы.
		/// </summary>
		public virtual System.Drawing.Size AutoScrollMinSizeResolved
		{
			get { return AutoScrollMinSize; }
			set { AutoScrollMinSize = value; }
		}

		bool suppressSaveProfile;
		/// <summary>
		/// Не сохранять положение окна при закрытии.
		/// </summary>
		public bool SuppressSaveProfile
		{
			get { return suppressSaveProfile; }
			set { suppressSaveProfile = value; }
		}

		/// <summary>
		/// Triggers the <see cref="E:System.Windows.Forms.Form.Closed" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			if (!SuppressSaveProfile)
				SaveProfile();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Сохраняет положение окна
		/// </summary>
		/// <remarks>
		/// сделал public чтобы вызвать сохрание профайлов для окон, которые не закрываются
		/// </remarks>
		public void SaveProfile()
		{
			var frameContainer = HostContainer as MonoFrameHostContainer;
			if (frameContainer != null
				&& frameContainer.Frame != null
				&& frameContainer.Frame.FrameInfo != null)
			{
				FormUtils.SaveProfile(this, frameContainer.Frame.FrameInfo.Key);
			}
		}

		/// <summary>
		/// Refires that internal event
		/// </summary>
		internal void FireShown()
		{
			OnShown(EventArgs.Empty);
		}
	}
}
#endif

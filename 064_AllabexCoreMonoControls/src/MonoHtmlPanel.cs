/*
 * Wraps an HtmlRenderer HtmlWidget in a MonoControl. The constructor creates the widget, shows it
 * and adds it as the child, and each event and property here forwards straight to that widget, so
 * all state lives in the widget.
 */
using Gtk;

namespace Allabex.Core.MonoControls
{
	public class MonoHtmlPanel : MonoControl
	{
		readonly HtmlRenderer.HtmlWidget m_htmlWidget;

		public event System.EventHandler<HtmlRenderer.Entities.HtmlLinkClickedEventArgs> LinkClicked
		{
			add => m_htmlWidget.LinkClicked += value;
			remove => m_htmlWidget.LinkClicked -= value;
		}

		public bool IsContextMenuEnabled
		{
			get => m_htmlWidget.IsContextMenuEnabled;
			set => m_htmlWidget.IsContextMenuEnabled = value;
		}

		public bool AvoidGeometryAntialias
		{
			get => m_htmlWidget.AvoidGeometryAntialias;
			set => m_htmlWidget.AvoidGeometryAntialias = value;
		}

		public string BaseStylesheet
		{
			get => m_htmlWidget.BaseStylesheet;
			set => m_htmlWidget.BaseStylesheet = value;
		}

		public string Text
		{
			get => m_htmlWidget.Text;
			set => m_htmlWidget.Text = value;
		}

		public MonoHtmlPanel()
		{
			m_htmlWidget = new HtmlRenderer.HtmlWidget();
			m_htmlWidget.ShowAll();

			Add(m_htmlWidget);
		}
	}
}

/*
 * Checks three things: a numeric editor disposes before it has any element, a spin down stops at
 * the minimum, and turning Nullable off turns an empty value into 0.
 */
using System;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class NumericEditorTests
	{
		static NumericEditorTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// A subclass that reaches the down-button handler, so that a spin can be run without a
		/// click.
		/// </summary>
		private class NumericEditor : MonoNumericEditor
		{
			public void SpinDown() => this.editor_DownButtonClicked(this, EventArgs.Empty);
		}

		[Fact]
		public void NumericEditor_DisposesWithoutAnElement()
		{
			var editor = new MonoNumericEditor();

			editor.Dispose();
		}

		[Fact]
		public void NumericEditor_SpinsDownWithinItsMinimum()
		{
			var editor = new NumericEditor { SpinIncrement = 1, Value = 5 };
			editor.SpinDown();
			Assert.Equal(4, editor.Value);

			editor.MinValue = 4;
			editor.SpinDown();
			Assert.Equal(4, editor.Value);

			var nullable = new MonoNumericEditor { Nullable = true, Value = "" };
			nullable.Nullable = false;
			Assert.Equal(0, nullable.Value);
		}
	}
}

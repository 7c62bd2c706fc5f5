#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Allabex.ApplicationUpdate.Mono.Forms;


#endregion

namespace Allabex.ApplicationUpdate.Mono.Controls
{
  using Core = global::Allabex.Core;
  /// <summary>
  /// Элемент управления, представляющий текстовое поле для отображения и вывода текста.
  /// </summary>
  [ToolboxBitmap(typeof(RichTextBoxExt), "FormsControlsComponents.Controls.RichTextBoxExt.RichTextBoxExt.bmp")]
  public class RichTextBoxExt : Core.MonoControls.RichTextBox.RichTextBox
  {
    /// <summary>
    /// Создает новый экземпляр класса <see cref="RichTextBoxExt"/>.
    /// </summary>
    public RichTextBoxExt()
    {
      // Messages holds every fragment written; Redraw rebuilds the whole text from this list.
      Messages = new List<RichTextBoxItem>();
    }

    [Browsable(false)]
    public List<RichTextBoxItem> Messages { get; private set; }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую символ конца строки.
    /// </summary>
    public void AddLine()
    {
      AddText(Environment.NewLine, ForeColor, Font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую символ конца строки.
    /// </summary>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddLine(object tag)
    {
      AddText(Environment.NewLine, ForeColor, Font, tag);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    public void AddTextLine(string text)
    {
      AddText(text + Environment.NewLine, ForeColor, Font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddTextLine(string text, object tag)
    {
      AddText(text + Environment.NewLine, ForeColor, Font, tag);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    public void AddTextLine(string text, Color color)
    {
      AddText(text + Environment.NewLine, color, Font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddTextLine(string text, Color color, object tag)
    {
      AddText(text + Environment.NewLine, color, Font, tag);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    public void AddTextLine(string text, Color color, Font font)
    {
      AddText(text + Environment.NewLine, color, font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую  строку текста с символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddTextLine(string text, Color color, Font font, object tag)
    {
      AddText(text + Environment.NewLine, color, font, tag);
    }

    #region AddText

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    public void AddText(string text)
    {
      AddText(text, ForeColor, Font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddText(string text, object tag)
    {
      AddText(text, ForeColor, Font, tag);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    public void AddText(string text, Color color)
    {
      AddText(text, color, Font);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddText(string text, Color color, object tag)
    {
      AddText(text, color, Font, tag);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    public void AddText(string text, Color color, Font font)
    {
      AddText(text, color, font, null);
    }

    /// <summary>
    /// Добавляет в коллекцию, возвращающую строку текста.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void AddText(string text, Color color, Font font, object tag)
    {
      if (!string.IsNullOrEmpty(text)) {
        // Разбиваем строку на отдельные
        List<string> lines;
        // This split only detects whether the text is made of line breaks alone; an empty result
        // means it has no other characters.
        string[] stringArr = text.Split(new[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

        if (stringArr.Length == 0) {
          // For text of only line breaks, the first empty entry is dropped; "\n" gives {"", ""}
          // and becomes one empty line.
          lines = text.Split(new[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.None).ToList();

          lines.RemoveAt(0);
        } else {
          lines = text.Split(new[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.None).ToList();
        }

        int cnt = -1;
        foreach (string line in lines) {
          cnt++;

          var item = new RichTextBoxItem();

          item.Color = color;
          item.Font = font;
          item.Tag = tag;

          // A single fragment that is just a line break is stored as Environment.NewLine whatever
          // break style was passed.
          if (lines.Count == 1) {
            // Одна строка
            if (text == Environment.NewLine || text == "\r\n" || text == "\n") {
              item.Text = Environment.NewLine;
            } else {
              item.Text = line;
            }
          } else {
            // Много строк
            if (!string.IsNullOrEmpty(line)) {
              // A separate line-break item is added before every non-empty line that follows
              // another non-empty line.
              if (lines.Take(cnt).Any(l => !string.IsNullOrEmpty(l))) {
                var cRtbext = new RichTextBoxItem();

                cRtbext.Color = color;
                cRtbext.Font = font;
                cRtbext.Tag = tag;
                cRtbext.Text = Environment.NewLine;

                var lastMessage = Messages.LastOrDefault();

                if (lastMessage != null) {
                  cRtbext.BeginPosition = lastMessage.EndPosition + 1;
                  cRtbext.EndPosition = cRtbext.BeginPosition;
                } else {
                  cRtbext.BeginPosition = 0;
                  cRtbext.EndPosition = cRtbext.BeginPosition;
                }

                Messages.Add(cRtbext);
              }
              item.Text = line;
            } else {
              // Empty entries between breaks become line-break items, so "a\n\nb" yields "a", two
              // breaks and "b".
              item.Text = Environment.NewLine;
            }
          }

          // Positions are inclusive character offsets following the previous item: after an item
          // ending at 4, "abc" takes 5 to 7.
          var pring = Messages.LastOrDefault();

          if (pring != null) {
            if (pring.Text != Environment.NewLine) {
              if (!string.IsNullOrEmpty(item.Text)) {
                if (item.Text != Environment.NewLine) {
                  item.BeginPosition = pring.EndPosition + 1;
                  item.EndPosition = item.BeginPosition + item.Text.Length - 1;
                } else {
                  item.BeginPosition = pring.EndPosition + 1;
                  item.EndPosition = item.BeginPosition;
                }
              } else {
                // An item with empty text takes the previous item's range and adds no length.
                item.BeginPosition = pring.BeginPosition;
                item.EndPosition = pring.EndPosition;
              }
            } else {
              if (!string.IsNullOrEmpty(item.Text)) {
                if (item.Text != Environment.NewLine) {
                  item.BeginPosition = pring.EndPosition + 1;
                  item.EndPosition = item.BeginPosition + item.Text.Length - 1;
                } else {
                  // After a line-break item the next break is placed relative to that item's begin
                  // position, not its end.
                  item.BeginPosition = pring.BeginPosition + 1;
                  item.EndPosition = item.BeginPosition;
                }
              } else {
                item.BeginPosition = pring.BeginPosition;
                item.EndPosition = pring.BeginPosition;
              }
            }
          } else {
            if (!string.IsNullOrEmpty(item.Text)) {
              item.BeginPosition = 0;
              item.EndPosition = item.BeginPosition + item.Text.Length - 1;
            } else {
              item.BeginPosition = 0;
              item.EndPosition = item.BeginPosition;
            }
          }

          Messages.Add(item);
        }
      }
    }

    #endregion

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    public void WriteLine()
    {
      AddLine();
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void WriteLine(object tag)
    {
      AddLine(tag);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    public void WriteLine(string text)
    {
      AddTextLine(text);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void WriteLine(string text, object tag)
    {
      AddTextLine(text, tag);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    public void WriteLine(string text, Color color)
    {
      AddTextLine(text, color);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void WriteLine(string text, Color color, object tag)
    {
      AddTextLine(text, color, tag);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    public void WriteLine(string text, Color color, Font font)
    {
      AddTextLine(text, color, font);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию, заканчивающуюся символом конца строки.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void WriteLine(string text, Color color, Font font, object tag)
    {
      AddTextLine(text, color, font, tag);
      Redraw();
    }

    #region Write

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    public void Write(string text)
    {
      AddText(text);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void Write(string text, object tag)
    {
      AddText(text, tag);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    public void Write(string text, Color color)
    {
      AddText(text, color);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void Write(string text, Color color, object tag)
    {
      AddText(text, color, tag);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    public void Write(string text, Color color, Font font)
    {
      AddText(text, color, font);
      Redraw();
    }

    /// <summary>
    /// Добавляет строку в коллекцию.
    /// </summary>
    /// <param name="text">Строка для записи.</param>
    /// <param name="color">Цвет текста.</param>
    /// <param name="font">Шрифт текста.</param>
    /// <param name="tag">Тэг ассоциированный с сообщением.</param>
    public void Write(string text, Color color, Font font, object tag)
    {
      AddText(text, color, font, tag);
      Redraw();
    }

    #endregion

    /// <summary>
    /// Очищает содержимое RichTextBoxExt.
    /// </summary>
    public void Clear()
    {
      // Clears the list and the displayed text.
      SuspendLayout();

      Messages.Clear();
      this.Text = "";

      ResumeLayout();
    }

    /// <summary>
    /// Очищает содержимое RichTextBoxExt и отображает сообщения.
    /// </summary>
    public void Redraw()
    {
      SuspendLayout();
      
      // The text is rebuilt by string concatenation on every write, so cost grows with the number
      // of messages.
      var text = "";
      foreach (RichTextBoxItem mess in Messages) {
          text += mess.Text;
      }

      this.Text = text;

      // Each message's range is selected in turn, so its color and font apply to it alone; the
      // caret is then left at the end with nothing selected.
      var start = 0;
      foreach (RichTextBoxItem mess in Messages) {
          if (mess.Text != Environment.NewLine) {
            Select(start, mess.Text.Length);
            this.SelectionColor = mess.Color;
            if (mess.Font != null)
                SelectionFont = mess.Font;
          } 
          start += mess.Text.Length;
      }
      Select(text.Length, 0);

      ScrolToEnd();
      ResumeLayout();
    }

    /// <summary>
    /// Прокрутка RichTextBoxExt до последней строки (не выполняет действий).
    /// </summary>
    public void ScrolToEnd()
    {
    }

    /// <summary>
    /// Устанавливает новые размеры <see cref="RichTextBoxExt"/>.
    /// </summary>
    /// <param name="newSize">Новые размеры <see cref="RichTextBoxExt"/>.</param>
    public void ResizeAndScroll(Size newSize)
    {
      Core.MonoControls.MonoContainerControl parentControl = FindForm();

      if (parentControl != null) {
        Core.MonoControls.MonoControl lastActiveControl = parentControl.ActiveControl;

        // Focus is moved to this control for the resize and then handed back to the previously
        // active control.
        parentControl.ActiveControl = this;

        Size = newSize;
        ScrolToEnd();

        if (lastActiveControl != null) {
          parentControl.ActiveControl = lastActiveControl;
        }
      } else {
        // Without a parent form the size is set without changing focus.
        Size = newSize;
        ScrolToEnd();
      }
    }
  }
}

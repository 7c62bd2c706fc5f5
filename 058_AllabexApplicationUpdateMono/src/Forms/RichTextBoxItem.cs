using System;
using System.Drawing;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
    /// <summary>
    /// Класс, описывающий элементы текста в <see cref="MonoRichTextBox"/>.
    /// </summary>
    [Serializable]
    public class RichTextBoxItem
    {
        #region Fields

        private string _text;
        /// <summary>
        /// BeginPosition and EndPosition are plain stored values; nothing here checks that the
        /// begin is not after the end or that either lies inside the text.
        /// </summary>
        private int _beginPost;
        private int _endPost;
        private Color _color;
        /// <summary>
        /// Font is stored by reference, so the caller keeps ownership of it and disposing it
        /// elsewhere affects this item.
        /// </summary>
        private Font _font;
        private object _tag;

        #endregion

        #region construct/destruct

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public RichTextBoxItem()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Текст.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// Номер позиции символа в тексте <see cref="MonoRichTextBox"/>, с которого начинается элемент.
        /// </summary>
        public int BeginPosition
        {
            get { return _beginPost; }
            set { _beginPost = value; }
        }
        /// <summary>
        /// Номер позиции символа в тексте <see cref="MonoRichTextBox"/>, на котором заканчивается элемент.
        /// </summary>
        public int EndPosition
        {
            get { return _endPost; }
            set { _endPost = value; }
        }
        /// <summary>
        /// Цвет текста.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
        /// <summary>
        /// Шрифт текста.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        /// <summary>
        /// Объект, связанный с текстом.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Получить значение, описывающее экземпляр класса.
        /// </summary>
        /// <returns>Строковое значение, описывающее экземпляр класса.</returns>
        public override string ToString()
        {
            // Text is returned as is; a null Text gives an empty string.
            return Text ?? String.Empty;
        }

        #endregion
    }
}

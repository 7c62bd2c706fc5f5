using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Предоставляет управляющей документами логике методы по управлению состоянием
    /// контролов, которые должны реализовывать как простые мета контролы, так и составные.
    /// </summary>
    public interface IValidateControl
    {
        /// <summary>
        /// Контроль корректности заполнения контрола.
        /// </summary>
        /// <param name="setFocus">Признак, нужно ли ставить фокус в случае ошибки.</param>
        /// <returns>Статус окончания контроля.</returns>
        ControlStatus GetControlStatus(bool setFocus);

        /// <summary>
        /// Устанавливает состояние контроля, описанное в объекте ControlStateInfo.
        /// Любой контрол, поддерживающий декларативное состояние, должен обработывать
        /// все свойства объекта ControlStateInfo.
        /// Параметр ultraToolTipManager определяет форму, на которой будет выводиться
        /// подсказка о невалидности введенных данных. В случае обработки множества форм,
        /// необходимо передавать экземпляр объекта ultraToolTipManager, поскольку он не может
        /// быть использован одновременно несколькими формами.
        /// Объект Точная интерпретация Нет После проверки
        /// ReadOnly Флаг не редактируемости Да
        /// Gray После проверки
        /// Hidden Флаг скрытости Да
        /// ToolTip Строка для показа подсказки после проверки
        /// </summary>
        void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager);

        /// <summary>
        /// Метод устанавливает фокус параметру контрола, указанном в объекте ControlStateInfo.
        /// </summary>
        void MoveNextControl(ControlStateInfo controlStateInfo);

        /// <summary>
        /// Возвращает текст ошибки, по которому можно выводить подсказку.
        /// </summary>
        string GetControlStatusDescription();

    }

}

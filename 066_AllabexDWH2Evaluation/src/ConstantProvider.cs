using System;
using System.Collections.Generic;
using Allabex.DWH2.Dynamic.Core.Data;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Evaluation.Calculation;
using Allabex.DWH2.Evaluation.ParserTree;

namespace Allabex.DWH2.Evaluation
{
    /// <summary>
    /// Контейнер с точками входа для инкапсулированного обращения к статическим константам.
    /// </summary>
    /// <remarks>
    /// Для вызова константы необходимо её регистрацию осуществить в данном классе, 
    /// а так же, при необходимости, предусмотреть возможность её получения при помощи события.
    /// </remarks>
    internal class ConstantProvider
    {
        /// <summary>
        /// Словарь, содержащий константы и аргументы их возвращающие.
        /// </summary>
        public static readonly Dictionary<string, IEvalArgument> ConstantsDictionary = new Dictionary<string, IEvalArgument>
        {
            {"#Расчетная_дата", new SystemEvalArgument("BP_DATE", DateDataType.Instance)},
            {"#Расчетный_период.Начало", new SystemEvalArgument("BP_BEGIN", DateDataType.Instance)},
            {"#Расчетный_период.Конец", new SystemEvalArgument("BP_END", DateDataType.Instance)},

            {"#Пользователь.ID", new SystemEvalArgument("USER_ID", IntDataType.Instance)},
            {"#Пользователь.ФИО", new SystemEvalArgument("USER_FIO", StringDataType.Instance)},
            {"#Пользователь.Логин", new SystemEvalArgument("USER", StringDataType.Instance)},
        };


        /// <summary>
        /// Дерево.
        /// </summary>
        private readonly ParsingTree _tree;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="tree">Дерево.</param>
        internal ConstantProvider(ParsingTree tree)
        {
            _tree = tree;
        }

        /// <summary>
        /// Событие вызывается при поиске значения системного аргумента.
        /// </summary>
        internal event FindDelegate FindSystemArgumentValue;

        /// <summary>
        /// Вызывается при поиске константы в контексте времени выполнения.
        /// </summary>
        /// <param name="arg">Константа.</param>
        /// <param name="obj">Выходной параметр - значение аргумента.</param>
        /// <returns>
        /// Истина, если значение получено.
        /// Ложь, если не обработано;
        /// </returns>
        internal bool OnFindSystemArgumentValue(IEvalArgument arg, out object obj)
        {
            obj = null;
            var handler = FindSystemArgumentValue;
            // A subscribed handler gets priority; if it declines, built-in user constants are
            // tried.
            if (handler != null && handler(arg, out obj)) return true;

            switch (arg.Key)
            {
                case "USER_ID":
                case "USER_FIO":
                case "USER":
                    try
                    {
                        var fnc = new Functions(_tree);
                        // The text of the user data takes the constant's type (a number for USER_ID).
                        obj = Convert.ChangeType(fnc.Getuserdata(arg.Key), arg.Type.DisplayType, System.Globalization.CultureInfo.InvariantCulture);
                        return true;
                    }

                    catch (Exception)
                    {
                        // Lookup failures are reported as "not found" rather than thrown.
                        return false;
                    }
                default:
                    break;
            }
            return false;
        }
    }
}

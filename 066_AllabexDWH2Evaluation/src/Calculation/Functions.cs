using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Attributes;

using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Evaluation.ParserTree;

namespace Allabex.DWH2.Evaluation.Calculation
{
    /// <summary>
    /// Встроенные функции языка формул.
    /// </summary>
    internal class Functions
    {
        private readonly ParsingTree _parsingTree;

        public Functions(ParsingTree tree)
        {
            this._parsingTree = tree;
        }

        #region System

        /// <summary>
        /// Проверяет, является ли текущий документ заблокированным.
        /// </summary>
        /// <returns>Значение true, если текущий документ заблокированный.</returns>
        public bool IsBlockedStatus()
        {
            var value = (Object)null;
            var isProvided =
                this._parsingTree.ConstantProvider.OnFindSystemArgumentValue(
                    new SystemEvalArgument("ISBLOCKEDSTATUS", BoolDataType.Instance), out value);
            return isProvided && (value is Int32 ? (Int32)value > 0 : value != null && (Boolean)value);
        }

        public DateTime Getcalculatedate()
        {
            var value = (Object)null;
            var isProvided =
                this._parsingTree.ConstantProvider.OnFindSystemArgumentValue(
                    new SystemEvalArgument("BP_DATE", DateDataType.Instance), out value);
            return isProvided ? (value == null ? DateTime.MinValue : (DateTime)value) : DateTime.MinValue;
        }

        public string Getuserdata(string param)
        {
            var args = (QueryExecuteArgs)null;
            var currentParam = string.Empty;
            try
            {
                switch (param.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "ФИО":
                    case "USER_FIO":
                        currentParam = "fio";
                        break;
                    case "ДОЛЖНОСТЬ":
                    case "POST":
                        currentParam = "post";
                        break;
                    case "ТЕЛЕФОН":
                    case "PHONE":
                        currentParam = "phone";
                        break;
                    case "ПОЧТА":
                    case "EMAIL":
                        currentParam = "email";
                        break;
                    case "ЛОГИН":
                    case "USER":
                        currentParam = "loginame";
                        break;
                    case "ID":
                    case "USER_ID":
                        currentParam = "uid";
                        break;
                    default:
                        currentParam = param;
                        break;
                }
                args = new QueryExecuteArgs("EXEC dbo.get_user_data");
                this._parsingTree.EvalExpression.ExecuteQuery(args);
            }
            catch (Exception)
            { throw new Exception("Ошибка выполнения функции \"ПОЛЬЗОВАТЕЛЬ()\". Проверьте правильность формирования SQL-запроса."); }
            return args.Table != null && args.Table.Rows.Count > 0 && args.Table.Rows[0][0] != DBNull.Value && !String.IsNullOrEmpty(currentParam) && args.Table.Columns.Contains(currentParam) ? args.Table.Rows[0][currentParam].ToString() : string.Empty;
        }

        /// <summary>
        /// Получение сквозного номера.
        /// </summary>
        /// <returns></returns>
        public int Number()
        {
            var model = this._parsingTree.EvalExpression.EvaluationModel as SchemaModel;
            if (model == null)
            {
                throw new EvaluationException("Функция \"Number()\" не поддреживается текущей моделью типа {0}.", this._parsingTree.EvalExpression.EvaluationModel.GetType().FullName);
            }
            var argument = (EvalArgument)this._parsingTree.EvalExpression.EvalArgument;
            var number = argument.AttributeItem.FieldName;
            if (argument.AttributeItem.AttributeType.ClientType == typeof(string))
            {
                number = string.Format("CONVERT(INT, {0})", number);
            }
            else if (argument.AttributeItem.AttributeType.ClientType != typeof(int))
            {
                throw new EvaluationException("Функция \"number\" работает только для целочисленных атрибутов.");
            }
            object id_doc_item;
            this._parsingTree.ConstantProvider.OnFindSystemArgumentValue(
                new SystemEvalArgument("ENTITYOBJECTID", IntDataType.Instance), out id_doc_item);
            var id_doc = id_doc_item ?? 0;
            var args = new QueryExecuteArgs(
            String.Format(@"
            DECLARE @no INT
            SELECT @no = MAX(no) + 1 FROM dynamic_structure_number WHERE id_attr = {0} AND id_doc = {1};
            IF @no IS NULL
            BEGIN
                IF COL_LENGTH('{2}','documentid') IS NOT NULL
                BEGIN
	                DECLARE @query nvarchar(1000);
	                SET @query = 'SELECT @no = ISNULL(MAX({3}) + 1, 1) FROM {2} WHERE documentid = {1};'
	                EXEC sp_executesql @query, N'@no INT output', @no output
                END
                ELSE
	                SET @no = 1
                INSERT INTO dynamic_structure_number(id_attr, id_doc, no) VALUES({0}, {1}, @no);
            END
            ELSE
                UPDATE dynamic_structure_number SET no = @no WHERE id_attr = {0} AND id_doc = {1};
            SELECT @no
            ", argument.AttributeItem.Id, id_doc, argument.AttributeItem.Owner.DynamicDataTable, number));
            this._parsingTree.EvalExpression.ExecuteQuery(args);
            return args.Table == null || args.Table.Rows.Count == 0 || args.Table.Rows[0][0] == DBNull.Value
                ? 1 : Convert.ToInt32(args.Table.Rows[0][0]);
        }

        /// <summary>
        /// Получение сквозного номера по нескольким параметрам. 
        /// (доработка по issue #17962514 "Рейтинг. Новый атрибут. Сквозной атрибут.", 
        /// вариант реализации 3 - в качестве параметра в качестве отдельного параметра перечисление атрибутов для групписовки) 
        /// </summary>
        /// <returns></returns>
        public string Number(string separator, List<AttributeNode> attributes)
        {
            var separators = new StringBuilder();

            if (!String.IsNullOrEmpty(separator))
                foreach (var attribute in attributes)
                    separators.Append(attribute.Value).Append(separator);

            var number = this.Number(attributes);

            return separators.Append(number).ToString();
        }

        /// <summary>
        /// Пытается найти номер вида КД (родительской записи (папки)) с таким параметром. И возвращает его, или создает новый.
        /// </summary>
        /// <returns></returns>
        public int Number(List<AttributeNode> attributes)
        {
            var left_joins = new StringBuilder();
            var inserts = new StringBuilder();
            var model = this._parsingTree.EvalExpression.EvaluationModel as SchemaModel;
            if (model == null)
            {
                throw new EvaluationException("Функция \"Number()\" не поддреживается текущей моделью типа {0}.", this._parsingTree.EvalExpression.EvaluationModel.GetType().FullName);
            }

            //индексация для алиасов табл: чтобы к одной таблице не было обращения по одному и алиасу.
            int j = 1;

            //список для условия NOT EXISTS, типа "NOT EXISTS(select * from dynamic_structure_number_attributes where id_num = tn.id AND id_attr not in ({0}))"
            StringBuilder NotExistsNoId_Attr = new StringBuilder();

            foreach (var attribute in attributes)
            {
                var argument = (EvalArgument)attribute.Argument;
                NotExistsNoId_Attr.Append(NotExistsNoId_Attr.Length > 0 ? ", " : "").Append(argument.AttributeItem.Id);
                var parameterValue = attribute.ToSqlValueString(attribute.Value);

                left_joins.Append(
                    string.Format(@" join dynamic_structure_number_attributes t{2} ON t{2}.id_num = tn.id AND t{2}.id_attr = {0} AND t{2}.val {1} ",
                    argument.AttributeItem.Id, attribute.Value == null ? "is NULL" : "= CAST ( " + parameterValue + " AS varchar(100))", j));

                inserts.Append(
                    string.Format(
                    @"
                INSERT INTO dynamic_structure_number_attributes(id_num, id_attr, val) VALUES (@id_num, {0}, {1})
                ", argument.AttributeItem.Id, parameterValue));

                j++;
            }

            object id_doc_item;
            this._parsingTree.ConstantProvider.OnFindSystemArgumentValue(
                new SystemEvalArgument("ENTITYOBJECTID", IntDataType.Instance), out id_doc_item);
            var id_doc = id_doc_item ?? 0;
            var args = new QueryExecuteArgs(
            String.Format(@"
            DECLARE @no INT, @id_num INT
            SELECT @no = MAX(tn.no) + 1, @id_num = tn.id FROM dynamic_structure_number tn {0} 
            WHERE tn.id_doc = {1} AND NOT EXISTS(select * from dynamic_structure_number_attributes where id_num = tn.id AND id_attr not in ({3}))
            GROUP BY tn.id;
            IF @no IS NULL
            BEGIN
	            SET @no = 1
                INSERT INTO dynamic_structure_number(id_doc, no) VALUES({1}, @no);
                SET @id_num = @@IDENTITY
                {2}
            END
            ELSE
                UPDATE dynamic_structure_number SET no = @no WHERE id = @id_num;
            SELECT @no
            ", left_joins, id_doc, inserts, NotExistsNoId_Attr));
            this._parsingTree.EvalExpression.ExecuteQuery(args);
            return args.Table == null || args.Table.Rows.Count == 0 || args.Table.Rows[0][0] == DBNull.Value
                ? 1 : Convert.ToInt32(args.Table.Rows[0][0]);
        }

        /// <summary>
        /// Получение любого целочисленного значения по произвольному запросу.
        /// </summary>
        /// <param name="query">SQL-запрос.</param>
        /// <returns></returns>
        public double SQL_NUM(string query)
        {
            query = query.Replace(@"\", "");
            var args = new QueryExecuteArgs(query);
            this._parsingTree.EvalExpression.ExecuteQuery(args);
            return args.Table == null || args.Table.Rows.Count == 0 || args.Table.Rows[0][0] == DBNull.Value
                ? 0 : Convert.ToDouble(args.Table.Rows[0][0], CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Получить статус БП для текущего документа.
        /// </summary>
        /// <returns></returns>
        protected string Bpstatus(Int32 id)
        {
            var args = new QueryExecuteArgs(string.Format("select dbo.GetRemoteStatus('{0}', {1})", this._parsingTree.EvalExpression.EvaluationModel.Schema.DynamicDataTable, id));
            this._parsingTree.EvalExpression.ExecuteQuery(args);
            return args.Table == null || args.Table.Rows.Count == 0 || args.Table.Rows[0][0] == DBNull.Value
                ? string.Empty : args.Table.Rows[0][0].ToString();
        }

        #endregion

        #region Math

        /// <summary>
        /// Получить абсолютную величину.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <returns>Абсолютная величина.</returns>
        public static double Abs(double parameter)
        {
            return Math.Abs(parameter);
        }

        /// <summary>
        /// Получить косинус угла.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <returns>Косинус угла.</returns>
        public static double Cos(double parameter)
        {
            return Math.Cos(parameter);
        }

        /// <summary>
        /// Округлить до заданного знака после запятой.
        /// </summary>
        /// <param name="d">Параметр.</param>
        /// <param name="i">Количество знаков после запятой.</param>
        /// <returns>Округленное значение.</returns>
        public static double Round(double d, int i)
        {
            return Math.Round(d, i, MidpointRounding.AwayFromZero);
        }

        public static double Round(double d)
        {
            return Math.Round(d, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Получить квадратный корень.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <returns>Квадратный корень.</returns>
        public static double Sqrt(double parameter)
        {
            return Math.Sqrt(parameter);
        }

        /// <summary>
        /// Получить синус угла.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <returns>Синус угла.</returns>
        public static double Sin(double parameter)
        {
            return Math.Sin(parameter);
        }

        /// <summary>
        /// Возвести в степень.
        /// </summary>
        /// <param name="param">Основание степени.</param>
        /// <param name="pow">Показатель степени.</param>
        /// <returns>Результат.</returns>
        public static double Power(double param, double pow)
        {
            return Math.Pow(param, pow);
        }

        /// <summary>
        /// Сумма.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Сумма.</returns>
        public static double Sum(List<double> list)
        {
            return list == null ? 0 : list.Sum();
        }

        public static double Sum(List<List<double>> list)
        {
            return list != null && list.Any() ? list.Sum(x => Sum(x)) : 0;
        }

        /// <summary>
        /// Суммирование при условии.
        /// Сумма элементов {values} равных значению {conditions}.
        /// </summary>
        /// <param name="conditions"> Массив элементов. </param>
        /// <param name="values"> Массив сверяемых элементов. Описывает условие. </param>
        /// <returns> Сумма. </returns>
        public static double Summaif(List<bool> conditions, List<double> values)
        {
            var length = (values.Count > conditions.Count) ? conditions.Count : values.Count;
            double result = 0;
            for (int i = 0; i < length; i++)
            {
                if (conditions[i])
                {
                    result += values[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Среднее.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Среднее.</returns>
        public static double Avg(List<double> list)
        {
            return list == null ? 0 : list.Average();
        }

        /// <summary>
        /// Медиана.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Медиана.</returns>
        public static double Median(List<double> list)
        {
            if (!list.Any()) return 0;
            if (list.Count == 1) return list[0];
            list.Sort();
            return (list.Count % 2 == 0) ? (list[list.Count / 2 - 1] + list[list.Count / 2]) / 2 : list[(list.Count - 1) / 2];
        }

        /// <summary>
        /// Максимальное значение.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Максимальное значение.</returns>
        public static double Max(List<double> list)
        {
            return list == null ? 0 : list.Max();
        }

        /// <summary>
        /// Максимальное значение.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Максимальное значение.</returns>
        public static DateTime Max(List<DateTime> list)
        {
            return list == null ? DateTime.MinValue : list.Max();
        }

        /// <summary>
        /// Минимальное значение.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Минимальное значение.</returns>
        public static double Min(List<double> list)
        {
            return list == null ? 0 : list.Min();
        }

        /// <summary>
        /// Минимальное значение.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Минимальное значение.</returns>
        public static DateTime Min(List<DateTime> list)
        {
            return list == null ? DateTime.MinValue : list.Min();
        }

        #endregion

        #region List

        /// <summary>
        /// Первый элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Первый элемент списка.</returns>
        public static double First(List<double> list)
        {
            return list == null ? 0 : !list.Any() ? 0 : list.First();
        }

        /// <summary>
        /// Первый элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Первый элемент списка.</returns>
        public static string First(List<string> list)
        {
            return list == null ? string.Empty : !list.Any() ? string.Empty : list.First();
        }

        /// <summary>
        /// Первый элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Первый элемент списка.</returns>
        public static bool First(List<bool> list)
        {
            return list != null && (list.Any() && list.First());
        }

        /// <summary>
        /// Первый элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Первый элемент списка.</returns>
        public static DateTime First(List<DateTime> list)
        {
            return list == null ? DateTime.MinValue : !list.Any() ? DateTime.MinValue : list.First();
        }

        /// <summary>
        /// Последний элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Последний элемент списка.</returns>
        public static double Last(List<double> list)
        {
            return list == null ? 0 : !list.Any() ? 0 : list.Last();
        }

        /// <summary>
        /// Последний элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Последний элемент списка.</returns>
        public static string Last(List<string> list)
        {
            return list == null ? string.Empty : !list.Any() ? string.Empty : list.Last();
        }

        /// <summary>
        /// Последний элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Последний элемент списка.</returns>
        public static bool Last(List<bool> list)
        {
            return list != null && (list.Any() && list.Last());
        }

        /// <summary>
        /// Последний элемент последовательности.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Последний элемент списка.</returns>
        public static DateTime Last(List<DateTime> list)
        {
            return list == null ? DateTime.MinValue : !list.Any() ? DateTime.MinValue : list.Last();
        }

        /// <summary>
        /// Метод проверяет существование элемента в переданном массиве параметров.
        /// </summary>
        /// <param name="obj">Проверяемый положительный параметр.</param>
        /// <param name="list">Входной список.</param>
        /// <returns>Булева переменная, true - если входной параметр существует, иначе - false</returns>
        public static bool Exists<T>(T obj, List<T> list)
        {
            if (list == null || obj == null) return false;
            foreach (var p in list)
            {
                if (obj.Equals(p))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Количество элементов в списке.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns> Количество элементов в списке. </returns>
        public static int Count(List<object> list)
        {
            return list != null ? list.Count : 0;
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Перевод в число.
        /// </summary>
        /// <param name="str">Параметр</param>
        /// <returns>Число.</returns>
        public static double Num(string str)
        {
            if (!String.IsNullOrEmpty(str))
                str = str.Trim('\'');
            double value;
            return Double.TryParse(str, out value) ? value : (double)0;
        }

        /// <summary>
        /// Перевод в строку.
        /// </summary>
        /// <param name="val">Параметр</param>
        /// <returns>Строка.</returns>
        public static string Str(object val)
        {
            return val == null ? string.Empty : val is DateTime ? ((DateTime)val).ToString("dd.MM.yyyy") : val.ToString();
        }

        /// <summary>
        /// Проверка конвертируется ли строка в число.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int IsNumeric(string str)
        {
            double parameter;
            return Double.TryParse(str, out parameter) ? 1 : 0;
        }

        #endregion

        #region String

        /// <summary>
        /// Функция склейки строк.
        /// </summary>
        /// <param name="list">Входной список.</param>
        /// <returns>Склееная строка.</returns>
        public static string ConCat(List<string> list)
        {
            return list != null ? String.Join("", list) : string.Empty;
        }

        /// <summary>
        /// Получение строки в нижнем регистре.
        /// </summary>
        /// <param name="str">Parameter.</param>
        /// <returns>Новая строка в нижнем регистре.</returns>
        public static string LCase(string str)
        {
            return str != null ? str.ToLower(CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>
        /// Получение строки из первой заглавной буквы.
        /// </summary>
        /// <param name="str">Parameter.</param>
        /// <returns>Новая строка из первой заглавной буквы.</returns>
        public static string PCase(string str)
        {
            if (str != null)
            {
                str = str.ToLower(CultureInfo.CurrentCulture).Trim();
                if (str.Length == 0)
                    return str;
                str = str.Substring(0, 1).ToUpper(CultureInfo.CurrentCulture) + str.Substring(1, str.Length - 1);
                return str;
            }
            return string.Empty;
        }

        /// <summary>
        /// Вернуть подстроку.
        /// </summary>
        /// <param name="str">Исходная строка.</param>
        /// <param name="i">Кол-во символов, которое нужно вернуть.</param>
        /// <returns></returns>
        public static string Left(string str, int i)
        {
            return !String.IsNullOrEmpty(str) ? str.Substring(0, Math.Min(i, str.Length)) : string.Empty;
        }

        /// <summary>
        /// Вернуть подстроку для даты.
        /// </summary>
        /// <param name="date">Исходная дата.</param>
        /// <param name="i">Кол-во символов, которое нужно вернуть.</param>
        /// <returns></returns>
        public static string Left(DateTime date, int i)
        {
            return date != DateTime.MinValue ? Left(date.ToString("dd.MM.yyyy"), i) : string.Empty;
        }

        /// <summary>
        /// Длина.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <returns>Длина.</returns>
        public static int Len(string str)
        {
            return str != null ? str.Length : 0;
        }

        /// <summary>
        /// Вернуть подстроку.
        /// </summary>
        /// <param name="str">Исходная строка.</param>
        /// <param name="i">Кол-во символов, которое нужно вернуть.</param>
        /// <returns></returns>
        public static string Right(string str, int i)
        {
            if (str == null)
                return string.Empty;
            return str.Length >= i ? str.Substring(str.Length - i, i) : str;
        }

        /// <summary>
        /// Вернуть подстроку для даты.
        /// </summary>
        /// <param name="date">Исходная дата.</param>
        /// <param name="i">Кол-во символов, которое нужно вернуть.</param>
        /// <returns></returns>
        public static string Right(DateTime date, int i)
        {
            var str = date == DateTime.MinValue ? string.Empty : date.ToString("dd.MM.yyyy");
            return str.Length >= i ? str.Substring(str.Length - i, i) : str;
        }

        /// <summary>
        /// Получение строки в верхнем регистре.
        /// </summary>
        /// <param name="str">Parameter.</param>
        /// <returns>Новая строка в верхнем регистре.</returns>
        public static string UCase(string str)
        {
            return str != null ? str.ToUpper(CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>
        /// Проверка вхождения подстроки в строку.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="searching">Подстрока.</param>
        /// <returns>Булево значение: True - если вхождение есть, иначе - false</returns>
        public static bool Contains(string str, string searching)
        {
            return str != null && str.Contains(searching);
        }

        /// <summary>
        /// Возвращает истину, если переданный параметр является пустым или null, иначе - ложь.
        /// </summary>
        /// <param name="obj">Входная строка.</param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(string obj)
        {
            return String.IsNullOrEmpty(obj);
        }

        public static bool IsNull(object obj)
        {
            return obj == null || obj == DBNull.Value;
        }

        public static T IsNull<T>(Nullable<T> obj, T alternate)
            where T : struct
        {
            return obj.HasValue ? obj.GetValueOrDefault() : alternate;
        }

        public static string IsNull(string obj, string alternate)
        {
            return String.IsNullOrEmpty(obj) ? alternate : obj;
        }

        /// <summary>
        /// Удаление пробелов с обоих сторон строки.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="delimeter">Разделитель.</param>
        /// <returns> Строка без пробелов.</returns>
        public static string Trim(string str, string delimeter = "")
        {
            return str != null ? str.Trim(delimeter.ToCharArray()) : string.Empty;
        }

        /// <summary>
        /// Удаление пробелов слева.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="delimeter">Разделитель.</param>
        /// <returns> Строка без пробелов.</returns>
        public static string LTrim(string str, string delimeter = "")
        {
            return str != null ? str.TrimStart(delimeter.ToCharArray()) : string.Empty;
        }

        /// <summary>
        /// Удаление пробелов справа.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="delimeter">Разделитель.</param>
        /// <returns> Строка без пробелов.</returns>
        public static string RTrim(string str, string delimeter = "")
        {
            return str != null ? str.TrimEnd(delimeter.ToCharArray()) : string.Empty;
        }

        /// <summary>
        /// Замена символов.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="old">Старое значение.</param>
        /// <param name="replacer">Заменитель.</param>
        /// <returns> Строка с обновленными данными. </returns>
        public static string Replace(string str, string old, string replacer)
        {
            return str != null ? str.Replace(old, replacer) : string.Empty;
        }

        /// <summary>
        /// Удаление символа в строке.
        /// </summary>
        /// <param name="str">Входная строка.</param>
        /// <param name="rem">Удаляемое значение.</param>
        /// <returns> Строка с удаленным параметром.</returns>
        public static string Remove(string str, string rem)
        {
            return str != null ? str.Replace(rem, "") : string.Empty;
        }

        public static string RPad(string str, string chars, int i)
        {
            return str != null ? str.PadRight(i, chars.ToCharArray().First()) : string.Empty;
        }

        public static string LPad(string str, string chars, int i)
        {
            return str != null ? str.PadLeft(i, chars.ToCharArray().First()) : string.Empty;
        }

        public static string Join(string separator, List<string> list)
        {
            return list != null ? String.Join(separator ?? string.Empty, list) : string.Empty;
        }

        public static string SubStr(string str, int start, int length)
        {
            return str != null ? str.Substring(start, length) : string.Empty;
        }

        /// <summary>
        /// Поиск индекса входждения подстроки в строку, начиная с определенной позиции.
        /// </summary>
        /// <param name="str"> Входная строка. </param>
        /// <param name="search"> Искомый символ или строка. </param>
        /// <param name="start"> Индекс первого символа, с которого начинается поиск. </param>
        /// <returns></returns>
        public static int SearchString(string str, string search, int start)
        {
            return str != null ? str.IndexOf(search ?? string.Empty, start, StringComparison.Ordinal) : -1;
        }

        public static string Char(int i)
        {
            return System.Char.ConvertFromUtf32(i);
        }

        public static int Asc(string symbol)
        {
            return symbol == null ? -1 : System.Char.ConvertToUtf32(symbol, 0);
        }

        /// <summary>
        /// Возвращает одно значение, если результат условия является истинным, или другое значение, если результат условия является ложным.
        /// </summary>
        /// <param name="condition">Вычисляемое логическое значение.</param>
        /// <param name="trueval">Значение, возвращаемое функцией IIf, если выражение expr имеет значение true.</param>
        /// <param name="falseval">Значение, возвращаемое функцией IIf, если выражение expr имеет значение false.</param>
        /// <returns>Искомый параметр.</returns>
        public static T Iif<T>(bool condition, T trueval, T falseval)
        {
            return !condition ? falseval : trueval;
        }

        public static bool IsTrueOrNull(bool? obj)
        {
            return !obj.HasValue || obj.Value;
        }

        public static bool IsFalseOrNull(bool? obj)
        {
            return !obj.HasValue || !obj.Value;
        }

        #endregion

        #region DateTime

        protected static DateTime Date(DateTime date)
        {
            return date;
        }

        protected static DateTime Date(string str)
        {
            DateTime result;
            return DateTime.TryParseExact(str, "dd.MM.yyyy", new CultureInfo("ru-RU"),
            System.Globalization.DateTimeStyles.None, out result) ? result : DateTime.MinValue;
        }

        protected static DateTime Date(int year, int month, int day)
        {
            return new DateTime(year, month, day);
        }

        public static int Day(DateTime date)
        {
            return date.Day;
        }

        public static int Month(DateTime date)
        {
            return date.Month;
        }

        public static int Year(DateTime date)
        {
            return date.Year;
        }

        public static DateTime Now()
        {
            return DateTime.Now;
        }

        public static DateTime Today()
        {
            return DateTime.Today;
        }

        protected static DateTime Date_Add(DateTime date, int y, int m, int d, int h, int min, int s)
        {
            date = date.AddYears(y);
            date = date.AddMonths(m);
            var times = new TimeSpan(d, h, min, s);
            date = date.Add(times);
            return date;
        }

        protected static int Date_Diff(DateTime x, DateTime y)
        {
            return (x - y).Days;
        }

        #endregion

        #region List

        public static List<object> List(List<object> list)
        {
            return list;
        }

        #endregion
    }
}

/*
 * Builds a JSON description of every file under a directory (relative path, size, last write time,
 * MD5 checksum), or checks a directory against such a description. The public methods take the
 * directory and a list of relative paths to skip. GenerateJson returns the JSON directly.
 * GenerateJsonAsync and VerifyJsonAsync hand their arguments to a single BackgroundWorker as an
 * object array and report the outcome through the Completed event. While files are processed, the
 * Progress event is raised for each one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Allabex.UpdateDescriptionGenerator
{
    public class Generator : IDisposable
    {
        /// <summary>
        /// One worker is shared by both async operations, so only one of them can run at a time;
        /// RunWorkerAsync throws InvalidOperationException while the worker is busy.
        /// </summary>
        private BackgroundWorker _worker;

        public Generator(GeneratorMode mode)
        {
            this.Mode = mode;
            _worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = false
            };
            _worker.ProgressChanged +=
                (s, e) => this.OnProgress(e);
            _worker.RunWorkerCompleted +=
                (s, e) => this.OnCompleted(e);
        }

        #region .Method

        /// <summary>
        /// Handlers attached here are called directly by CallProgress, so during an async run they
        /// execute on the worker thread.
        /// </summary>
        public event Action<ProgressChangedEventArgs> Progress;
        /// <summary>
        /// The result's Result property holds the JSON string after generation, the list of issue
        /// messages after verification, or the caught Exception in either case, so handlers must
        /// check its type.
        /// </summary>
        public event Action<RunWorkerCompletedEventArgs> Completed;

        private void OnProgress(ProgressChangedEventArgs args)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            var act = this.Progress;
            if (act != null)
                act(args);
        }
        private void OnCompleted(RunWorkerCompletedEventArgs args)
        {
            var act = this.Completed;
            if (act != null)
                act(args);
        }

        #endregion .Method

        #region .Property
        /// <summary>
        /// Set once in the constructor; the methods shown here do not read it.
        /// </summary>
        public GeneratorMode Mode { get; private set; }
        #endregion .Property

        #region .Method
        /// <summary>
        /// Генерируем описание файлов для обновления.
        /// </summary>
        /// <param name="inputDir">Путь к файлам ПО. </param>
        /// <param name="excludeFiles">Исключенные файлы.</param>
        public string GenerateJson(DirectoryInfo inputDir, IEnumerable<string> excludeFiles)
        {
            DescriptionItem item = new DescriptionItem();
            List<DescriptionItem> items = new List<DescriptionItem>();

            List<FileInfo> files =
                    inputDir.GetFiles("*.*", SearchOption.AllDirectories).ToList();
                int fileCount = 0;
                foreach (var file in files)
                {
                    fileCount++;
                    var relativeName = file.FullName.Replace(inputDir.FullName, "").TrimStart('\\', '/');
                    // Exclusions must name the whole relative path, compared case-insensitively in
                    // the current culture; a bare file name does not match a file in a subfolder.
                    if (excludeFiles.Any(
                         fileName => fileName.Equals(
                            relativeName,
                             StringComparison.CurrentCultureIgnoreCase)))
                    {
                        continue;
                    }
                    item = new DescriptionItem(file, relativeName, true);
                    items.Add(item);
                }

            return JsonConvert.SerializeObject(items, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Генерируем описание файлов для обновления, Асинхронно.
        /// </summary>
        /// <param name="inputDir">Путь к файлам ПО. </param>
        /// <param name="excludeFiles">Исключенные файлы.</param>
        public void GenerateJsonAsync(DirectoryInfo inputDir, IEnumerable<string> excludeFiles)
        {
            // Removing the handler before adding it keeps repeated calls from attaching it twice,
            // which would otherwise run the generation more than once per start.
            _worker.DoWork -= OnGenerateDoWork;
            _worker.DoWork += OnGenerateDoWork;
            // The order of the array elements must match the indexes read back in
            // GenerateJson(DoWorkEventArgs).
            _worker.RunWorkerAsync(new object[] { inputDir, excludeFiles });
        }

        /// <summary>
        /// Проверяем файлы на соответствие описанию, Асинхронно.
        /// </summary>
        /// <param name="inputDir">Путь к файлам ПО. </param>
        /// <param name="metadataFile">Файл с описанием.</param>
        /// <param name="excludeFiles">Исключенные файлы.</param>
        public void VerifyJsonAsync(DirectoryInfo inputDir, FileInfo metadataFile, IEnumerable<string> excludeFiles)
        {
            // Removed and re-added for the same reason as in GenerateJsonAsync. The array order is
            // directory, metadata file, exclusions, matching the indexes read in VerifyJson.
            _worker.DoWork -= OnVerifyDoWork;
            _worker.DoWork += OnVerifyDoWork;
            _worker.RunWorkerAsync(new object[] { inputDir, metadataFile, excludeFiles });
        }

        private void OnGenerateDoWork(object sender, DoWorkEventArgs e)
        {
            GenerateJson(e);
        }

        private void OnVerifyDoWork(object sender, DoWorkEventArgs e)
        {
            VerifyJson(e);
        }

        /// <summary>
        /// Does the same walk as the public GenerateJson, but it reports progress and stores either
        /// the JSON or the exception in Result. Because nothing is thrown out of DoWork, the Error
        /// property of the completion arguments stays null.
        /// </summary>
        private void GenerateJson(DoWorkEventArgs param)
        {
            try
            {
                List<DescriptionItem> items = new List<DescriptionItem>();
                var args = param.Argument as object[];
                // Аргументы
                DirectoryInfo inputDir = (DirectoryInfo)args[0];
                IEnumerable<string> excludeFiles = (IEnumerable<string>)args[1];

                // Делаем работу
                List<FileInfo> files =
                    inputDir.GetFiles("*.*", SearchOption.AllDirectories).ToList();
                int fileCount = 0;
                foreach (var file in files)
                {
                    // The count goes up before the exclusion check, so skipped files still advance
                    // the percentage even though they raise no Progress event.
                    fileCount++;
                    var relativeName = file.FullName.Replace(inputDir.FullName, "").TrimStart('\\', '/');
                    if (excludeFiles.Any(
                         fileName => fileName.Equals(
                            relativeName,
                             StringComparison.CurrentCultureIgnoreCase)))
                    {
                        continue;
                    }
                    var item = new DescriptionItem(file, relativeName, true);
                    items.Add(item);
                    CallProgress(fileCount, files.Count, relativeName);
                }

                // Сохраняем результат
                param.Result = JsonConvert.SerializeObject(items, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception ex)
            {
                // A failure stores the exception instead of the JSON, so Completed still fires.
                param.Result = ex;
            }
        }

        private void VerifyJson(DoWorkEventArgs param)
        {
            // Issues collects readable messages. An empty list in Result means the directory
            // matches the description exactly.
            List<string> issues = new List<string>();
            List<DescriptionItem> items = new List<DescriptionItem>();
            try
            {
                // Аргументы
                var args = param.Argument as object[];

                DirectoryInfo inputDir = (DirectoryInfo)args[0];
                FileInfo metadataFile = (FileInfo)args[1];
                IEnumerable<string> excludeFiles = (IEnumerable<string>)args[2];

                // Десериализуем файл с описанием
                var json = File.ReadAllText(metadataFile.FullName);
                List<DescriptionItem> descriptionItems = null;
                try
                {
                    descriptionItems = JsonConvert.DeserializeObject<List<DescriptionItem>>(json);
                }
                catch (Exception ex)
                {
                    // A parse failure is wrapped with its message and then caught by the outer
                    // catch, which places it in Result.
                    throw new InvalidOperationException(
                        string.Format(
                        "Ошибка десериализации файла описания."),
                        ex);
                }

                // Перебираем все реально имеющиеся в структуре файлы
                var files =
                    inputDir.GetFiles("*.*", SearchOption.AllDirectories);
                int fileCount = 0;
                // First pass goes from disk to description: it reports each file missing from the
                // description, a size mismatch, or a checksum mismatch, with at most one issue per
                // file.
                foreach (var file in files)
                {
                    fileCount++;
                    var relativeName = file.FullName.Replace(inputDir.FullName, "").TrimStart('\\', '/');
                    // Пропускаем файлы, которые необходимо исключить
                    if (excludeFiles.Any(
                         fileName =>
                         fileName.Equals(relativeName, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        continue;
                    }

                    // Ищем запись о файле в описании
                    var descriptionItem =
                       descriptionItems.SingleOrDefault(
                      item =>
                          item.RelativeName.Equals(
                          relativeName,
                          StringComparison.CurrentCultureIgnoreCase));
                    if (descriptionItem == null)
                    {
                        issues.Add(string.Format(
                            "Файл \"{0}\" отсутствует в файле описания.",
                            relativeName));
                        CallProgress(fileCount, files.Length, relativeName);
                        continue;
                    }

                    // Запись о файле есть, перемещаем информацию о файле из описания в структуру в новый объект
                    var descriptionItemRt = new DescriptionItem(file, file.FullName.Replace(inputDir.FullName, "").TrimStart('\\', '/'), true);
                    items.Add(descriptionItemRt);

                    // Сверяем размеры файлов (реальный в структуре и из описания)
                    if (descriptionItem.Size != descriptionItemRt.Size)
                    {
                        issues.Add(
                            string.Format(
                            "Размер файла \"{0}\" ({1}) отличается от указанного ({2}) в файле описания.",
                            descriptionItemRt.RelativeName,
                            descriptionItemRt.Size,
                            descriptionItem.Size));
                        CallProgress(fileCount, files.Length, relativeName);
                        continue;
                    }

                    // Сверяем контрольную сумму файлов.
                    if (!descriptionItem.Checksum.Equals(
                        descriptionItemRt.Checksum,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        issues.Add(string.Format(
                            "Не совпадает контрольная сумма файла \"{0}\".",
                            descriptionItemRt.RelativeName));
                        CallProgress(fileCount, files.Length, relativeName);
                        continue;
                    }
                    // Every branch that is not excluded raises progress exactly once per file
                    // before moving on.
                    CallProgress(fileCount, files.Length, relativeName);
                }

                // Перебираем все записи в файле описания содержимого
                foreach (var descriptionItem in descriptionItems)
                {
                    var file =
                        files.SingleOrDefault(
                            item => item.FullName.Replace(inputDir.FullName, "").TrimStart('\\', '/').Equals(
                                        descriptionItem.RelativeName,
                                        StringComparison.CurrentCultureIgnoreCase));
                    if (file == null)
                        issues.Add(
                          string.Format(
                            "Файл \"{0}\" из описания отсутствует в обновлении.",
                            descriptionItem.RelativeName));
                }
                param.Result = issues;
            }
            catch (Exception ex)
            {
                param.Result = ex;
            }
        }

        /// <summary>
        /// Turns a position into a whole percentage using integer division: file 3 of 4 gives 300 /
        /// 4 = 75, and file 1 of 3 gives 33.
        /// </summary>
        private void CallProgress(int count, int total, string fileName)
        {
            this.OnProgress(new ProgressChangedEventArgs(
                    count * 100 / total, fileName));
        }

        #endregion .Method

        #region IDisposable Members

        /// <summary>
        /// Clears both event handler lists, so any progress or completion that happens afterwards
        /// reaches no subscriber.
        /// </summary>
        public void Dispose()
        {
            Progress = null;
            Completed = null;
        }

        #endregion
    }
}

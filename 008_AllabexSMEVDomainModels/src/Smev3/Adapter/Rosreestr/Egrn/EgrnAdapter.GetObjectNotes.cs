using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
    {
        /// <summary>
        /// Метод заполняет объект модели TObjectNotes отметками и характеристиками объекта из набора данных
        /// </summary>
        /// <param name="parentProtocol">Родительский протокол</param>
        /// <param name="outData">Выходные данные СМЭВ3</param>
        /// <param name="data">Набор данных</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Объект модели TObjectNotes</returns>
        private async Task<TObjectNotes> GetObjectNotesAsync(Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken = default)
        {
            // The notes are built by GetObjectNoteElementListAsync, not by GetObjectNoteListAsync
            // shown beside it.
            var objectNoteXmlElements = await GetObjectNoteElementListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            // Null is returned instead of an empty group, so callers can leave the notes element
            // out entirely when there are no notes.
            return objectNoteXmlElements.Count == 0
                ? null
                : new TObjectNotes
                {
                    NoteGroup = new TObjectNotesNoteGroup
                    {
                        Any = objectNoteXmlElements
                    }
                };
        }
    }
}

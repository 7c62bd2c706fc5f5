namespace Allabex.WebNext.Budget.Controllers.Dto
{
    
    public class CheckBankruptcyJobCommandResultDto
    {
        /// <summary>
        /// success is true only when no error is passed. Any non-null message, even an empty one,
        /// marks failure.
        /// </summary>
        public CheckBankruptcyJobCommandResultDto(string error = null)
        {
            success = error == null;
            errorMessage = error;
        }
        
        /// <summary>
        /// Флаг успешного результата
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// Сообщения об ошибке
        /// </summary>
        public string errorMessage { get; set; }
    }
}

using Allabex.DbClient;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    
    /// <summary>
    /// Carries a command text together with the connection settings it should run against.
    /// </summary>
    public class CheckBankruptcyJobCommandDto
    { 
        /// <summary>
        /// Команда на проверку БС на ежедневную нехватку средств
        /// </summary>
        public string command { get; set; }
        /// <summary>
        /// Настройки соеденения
        /// </summary>
        public ConnectionSettings connection { get; set; }
    }
}

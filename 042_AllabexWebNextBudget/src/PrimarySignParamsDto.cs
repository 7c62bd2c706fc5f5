/*
 * Holds whether signing is wanted and the certificate serial number.
 */
namespace Allabex.WebNext.Budget;


public class PrimarySignParamsDto
{
    public bool? IsSign;

    public string CertSN;
}

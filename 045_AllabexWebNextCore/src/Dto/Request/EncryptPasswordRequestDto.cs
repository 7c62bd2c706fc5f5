/*
 * Request body that carries a single text value for password encryption.
 */
namespace Allabex.WebNext.Core.Dto.Request;

public class EncryptPasswordRequestDto
{
	public string text { get; set; }
}

/*
 * Carries an object code and a list of int links.
 */
using System.Collections.Generic;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class SetAnaliticsRequestDto
    {
        public string objectCode;
        public List<int> links;
    }
}

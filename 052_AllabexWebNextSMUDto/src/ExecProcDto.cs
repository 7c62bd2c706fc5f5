/*
 * Data carrier with an object code, a procedure name, string links and a string-keyed parameter
 * dictionary, all starting empty.
 */
using Allabex.Core.Collections;

namespace Allabex.WebNext.SMU.Dto;

public class ExecProcDto
{
	public string objCode { get; set; } = "";
	public string procName { get; set; } = "";
	public List<string> links { get; set; } = [];
	public SerializableStringDictionary objectParameters { get; set; } = new();
}

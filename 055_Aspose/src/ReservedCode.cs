/// <summary>
/// Codes 1 to 25 numbered consecutively, then 65281 and 65282; zero matches no member.
/// </summary>
internal enum ReservedCode {
	Code1 = 1,
	Code2,
	Code3,
	Code4,
	Code5,
	Code6,
	Code7,
	Code8,
	Code9,
	Code10,
	Code11,
	Code12,
	Code13,
	Code14,
	Code15,
	Code16,
	Code17,
	Code18,
	Code19,
	Code20,
	Code21,
	Code22,
	Code23,
	Code24,
	Code25,
	Code65281 = 65281,
	Code65282
}

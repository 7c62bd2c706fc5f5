/*
 * Maps a numeric shape attribute code to a single-bit value and throws for any code it does not
 * list. The codes form runs of consecutive numbers. Within each run the highest code maps to 1,
 * and each step below it doubles the value, so a code's distance from the end of its run picks the
 * bit. When a nested switch misses, its break drops to the next top-level switch, and this repeats
 * until a case returns or the final throw is reached.
 */
using System;

	internal sealed class ShapeAttributeMapper
	{
		/// <summary>
		/// The constructor is private, so the type is used only through its static method.
		/// </summary>
		private ShapeAttributeMapper()
		{
		}

		/// <summary>
		/// Example: 1343 returns 1 and 1340 returns 8, while 240 returns 32768 because it sits
		/// fifteen places below 255 in its run. Unlisted codes, such as 0 or any negative number,
		/// miss every switch and throw.
		/// </summary>
		internal static int MapShapeCodeToBit(int shapeCode)
		{
			switch (shapeCode)
			{
				case 1340:
					return 8;
				case 1341:
					return 4;
				case 1342:
					return 2;
				case 1343:
					return 1;
				default:
					// This switch is reached only when the first four codes miss. Its break leads
					// to the next top-level switch, not to a return.
					switch (shapeCode)
					{
						case 1980:
							return 8;
						case 1981:
							return 4;
						case 1982:
							return 2;
						case 1983:
							return 1;
					}
					break;
			}
			switch (shapeCode)
			{
				case 119:
					return 256;
				case 120:
					return 128;
				case 121:
					return 64;
				case 122:
					return 32;
				case 123:
					return 16;
				case 124:
					return 8;
				case 125:
					return 4;
				case 126:
					return 2;
				case 127:
					return 1;
				default:
					switch (shapeCode)
					{
						case 187:
							return 16;
						case 188:
							return 8;
						case 189:
							return 4;
						case 190:
							return 2;
						case 191:
							return 1;
						default:
							switch (shapeCode)
							{
								case 240:
									return 32768;
								case 241:
									return 16384;
								case 242:
									return 8192;
								case 243:
									return 4096;
								case 244:
									return 2048;
								case 245:
									return 1024;
								case 246:
									return 512;
								case 247:
									return 256;
								case 248:
									return 128;
								case 249:
									return 64;
								case 250:
									return 32;
								case 251:
									return 16;
								case 252:
									return 8;
								case 253:
									return 4;
								case 254:
									return 2;
								case 255:
									return 1;
								default:
									switch (shapeCode)
									{
										// 313 returns 64, as if it were part of a run ending at
										// 319, but 314 and 315 have no case, so they throw.
										case 313:
											return 64;
										case 316:
											return 8;
										case 317:
											return 4;
										case 318:
											return 2;
										case 319:
											return 1;
									}
									break;
							}
							break;
					}
					break;
			}
			switch (shapeCode)
			{
				case 378:
					return 32;
				case 379:
					return 16;
				case 380:
					return 8;
				case 381:
					return 4;
				case 382:
					return 2;
				case 383:
					return 1;
				default:
					switch (shapeCode)
					{
						case 441:
							return 64;
						case 442:
							return 32;
						case 443:
							return 16;
						case 444:
							return 8;
						case 445:
							return 4;
						case 446:
							return 2;
						case 447:
							return 1;
						default:
							switch (shapeCode)
							{
								case 503:
									return 256;
								case 504:
									return 128;
								case 505:
									return 64;
								case 506:
									return 32;
								case 507:
									return 16;
								case 508:
									return 8;
								case 509:
									return 4;
								case 510:
									return 2;
								case 511:
									return 1;
								default:
									switch (shapeCode)
									{
										// These runs are short: 574 and 575 give 2 and 1, and 639
										// on its own gives 1.
										case 574:
											return 2;
										case 575:
											return 1;
										default:
											switch (shapeCode)
											{
												case 639:
													return 1;
											}
											break;
									}
									break;
							}
							break;
					}
					break;
			}
			switch (shapeCode)
			{
				case 700:
					return 8;
				case 701:
					return 4;
				case 702:
					return 2;
				case 703:
					return 1;
				default:
					switch (shapeCode)
					{
						case 763:
							return 16;
						case 764:
							return 8;
						case 765:
							return 4;
						case 766:
							return 2;
						case 767:
							return 1;
						default:
							switch (shapeCode)
							{
								case 826:
									return 32;
								case 827:
									return 16;
								case 828:
									return 8;
								// There is no case for 829, so it throws, even though 826 to 831
								// otherwise follow the run pattern, with 826 giving 32.
								case 830:
									return 2;
								case 831:
									return 1;
								default:
									switch (shapeCode)
									{
										case 944:
											return 32768;
										case 945:
											return 16384;
										case 946:
											return 8192;
										case 947:
											return 4096;
										case 948:
											return 2048;
										// There is no case for 949, yet 944 still returns 32768
										// because it is fifteen below 959.
										case 950:
											return 512;
										case 951:
											return 256;
										case 952:
											return 128;
										case 953:
											return 64;
										case 954:
											return 32;
										case 955:
											return 16;
										case 956:
											return 8;
										case 957:
											return 4;
										case 958:
											return 2;
										case 959:
											return 1;
										default:
											// The 889 to 895 run is checked only after the 944 to
											// 959 switch misses. The order does not change any
											// result, because the runs do not overlap.
											switch (shapeCode)
											{
												case 889:
													return 64;
												case 890:
													return 32;
												case 891:
													return 16;
												case 892:
													return 8;
												case 893:
													return 4;
												case 894:
													return 2;
												case 895:
													return 1;
											}
											break;
									}
									break;
							}
							break;
					}
					break;
			}
			// Any code outside every run ends here, and so does any gap inside a run.
			throw new InvalidOperationException("Unknown shape attribute.");
		}
	}

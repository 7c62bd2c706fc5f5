/*
 * Builds the EGRN address element for an object from the first row of the first table in the data
 * set, in one of three shapes. An epg_m value takes priority over everything else: the result is
 * either an address holding only a postal code, or null. Otherwise, if any structured address
 * column exists, the address members are fetched once and walked level by level in two passes. The
 * first pass runs up to the level of the district code and the second up to the level of the
 * building code. Each item is stamped with its pass's code and appended to an Address wrapper,
 * whose element is returned. If none of those columns exist, the row's additional data becomes a
 * free-text address.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Extensions;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
    {
        /// <summary>
        /// Метод возвращает параметры адреса объекта из набора данных
        /// </summary>
        /// <param name="parentProtocol">Родительский протокол</param>
        /// <param name="outData">Выходные данные СМЭВ3</param>
        /// <param name="data">Набор данных</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Параметры адреса объекта из набора данных</returns>
        private async Task<TAddress> GetAddressAsync(Protocol parentProtocol, Smev3OutData outData,
            DataSet data, CancellationToken cancellationToken = default)
        {
            // Only whether epg_m holds a value decides this branch. A null cell falls through to
            // the structured or free-text paths below.
            var epgMarkValue = data.GetCellValue(0, 0, "epg_m").To<bool?>();
            if (epgMarkValue.HasValue)
            {
                // A true mark yields a postal-code address only when index holds a non-blank
                // value.
                if (epgMarkValue.Value)
                {
                    var postalCode = data.GetCellValue(0, 0, "index").To<string>();
                    if (!string.IsNullOrWhiteSpace(postalCode))
                    {
                        return new TAddressEpgMark
                        {
                            PostalCode = postalCode
                        };
                    }
                }

                // Reached both for a false mark and for a true mark with a blank index, so in
                // either case the caller gets no address element at all.
                return null;
            }

            // Members are loaded before the column check, so this call runs even when the
            // free-text branch is taken.
            var members = await GetMemberListAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);
            
            // Any one of these columns is enough to build a structured address. The check looks
            // only at the first table's schema, not at whether the cells hold values.
            if (data.Tables[0].Columns.Contains("rayon_kod")
                || data.Tables[0].Columns.Contains("area_post")
                || data.Tables[0].Columns.Contains("city")
                || data.Tables[0].Columns.Contains("subarea")
                || data.Tables[0].Columns.Contains("actual_place") 
                || data.Tables[0].Columns.Contains("planst_struct"))
            {
                var address = new Address<TAddress>();
                // The first pass uses the district code from rayon_kod, resolved under the STR
                // coding rules at level 1.
                var firstAdressItemCode = await
                    GetAddressItemCodeAsync(CodingRulesType.STR, 1,parentProtocol, outData, data, "rayon_kod",
                        cancellationToken).ConfigureAwait(false);
                // The level of that code bounds the first pass, which takes levels 1 through this
                // level from the member list.
                var firstAdressItemLevel = GetAddressItemLevel(firstAdressItemCode);
                // Both passes share this index, and it is passed by ref.
                // NormalizeMemberElementIndex therefore sees one running position across all
                // levels instead of restarting for each pass.
                var currentMemeberElementIndex = 0;
                for (var i = 1; i <= firstAdressItemLevel; ++i)
                {
                    var member = GetMemberByLevel(members, i);
                    // A level with no member is skipped silently, leaving a gap rather than
                    // failing.
                    if (member == null)
                        continue;
                    NormalizeMemberElementIndex(member, ref currentMemeberElementIndex);
                    var memberItems = member.MemberItem;
                    for (var j = 0; j < memberItems.Length; ++j)
                    {
                        IAddressItem addressItem = memberItems[j];
                        // A null district code is replaced with an empty string, so every
                        // first-pass item still receives a code value.
                        FillAddressItemCode(addressItem, firstAdressItemCode ?? string.Empty);
                        address.AddressItem.Add(addressItem);
                    }
                }

                // The second pass starts one level above the first and derives a building code
                // from the level1 to level11 parameters.
                var addressItemCode = await
                    GetAddressItemCodeAsync(level: firstAdressItemLevel + 1, parentProtocol: parentProtocol,
                        outData: outData, data: data, isBuildingCode: true, codeParamNames: new[]
                        {
                            "level1",
                            "level2",
                            "level3",
                            "level4",
                            "level5",
                            "level6",
                            "level7",
                            "level8",
                            "level9",
                            "level10",
                            "level11"
                        }, cancellationToken: cancellationToken).ConfigureAwait(false);
                var i1 = firstAdressItemLevel + 1;
                var addressItemLevel = GetAddressItemLevel(addressItemCode);
                // For example, with a first level of 3 and a building-code level of 6, this loop
                // visits levels 4, 5 and 6. If the building level is not above the first level,
                // the loop does not run.
                for (var i = i1; i <= addressItemLevel; ++i)
                {
                    // This value is the same on every iteration. It is used only to create a
                    // member where the list has none.
                    var fullNumbers = data.GetCellValue(0, 0, "house_be").To<string>();

                    var member = GetMemberByLevel(members, i);

                    // A member is created only for levels 4 and 6. A missing member at any other
                    // level stays null and is skipped below.
                    if (member == null && !string.IsNullOrWhiteSpace(fullNumbers))
                    {
                        switch (i)
                        {
                            // Level 4 becomes a building item numbered by house_be, with
                            // house_type_code formatted into its type text.
                            case 4:
                                member = new TMember
                                {
                                    MemberElement = new[]
                                    {
                                        new TMemberElement
                                        {
                                            MemberItem = new TMemberItemFreeBuilding[]
                                            {
                                                new TMemberItemFreeBuilding
                                                {
                                                    FullNumber = fullNumbers,
                                                    FullType =
                                                        $"{data.GetCellValue(0, 0, "house_type_code")}"
                                                }
                                            }
                                        }
                                    }
                                };
                                break;
                            // Level 6 becomes a flat item that reuses the same house_be number but
                            // takes its type from type_be.
                            case 6:
                                member = new TMember
                                {
                                    MemberElement = new[]
                                    {
                                        new TMemberElement
                                        {
                                            MemberItem = new TMemberItemFreeFlat[]
                                            {
                                                new TMemberItemFreeFlat
                                                {
                                                    FullNumber = fullNumbers,
                                                    FullType =
                                                        $"{data.GetCellValue(0, 0, "type_be")}"
                                                }
                                            }
                                        }
                                    }
                                };
                                break;
                        }
                    }

                    if (member == null)
                        continue;

                    NormalizeMemberElementIndex(member, ref currentMemeberElementIndex);
                    var memberItems = member.MemberItem;
                    for (var j = 0; j < memberItems.Length; ++j)
                    {
                        IAddressItem addressItem = memberItems[j];
                        // Second-pass items, including the created ones, get the building code
                        // rather than the district code. Unlike the first pass, no empty-string
                        // substitution is made here.
                        FillAddressItemCode(addressItem, addressItemCode);
                        address.AddressItem.Add(addressItem);
                    }
                }

                var note = data.GetCellValue(0, 0, "note").To<string>();
                var okato = data.GetCellValue(0, 0, "okato_kod").To<string>();
                var kladr = data.GetCellValue(0, 0, "kladr_kod").To<string>();
                var oktmo = data.GetCellValue(0, 0, "oktmo_kod").To<string>();
                var foreignAddress = data.GetCellValue(0, 0, "address").To<string>();
                // Each trailing field below is set only when its cell is non-blank, so an absent
                // value leaves the wrapper's property unassigned.
                var statusCheckRequest = data.GetCellValue(0, 0, "check_req").To<bool?>();
                if (!string.IsNullOrWhiteSpace(note))
                {
                    address.Note = note;
                }

                if (!string.IsNullOrWhiteSpace(okato))
                {
                    address.Okato = okato;
                }

                if (!string.IsNullOrWhiteSpace(kladr))
                {
                    address.Kladr = kladr;
                }

                if (!string.IsNullOrWhiteSpace(oktmo))
                {
                    address.Oktmo = oktmo;
                }

                if (!string.IsNullOrWhiteSpace(foreignAddress))
                {
                    address.ForeignAddress = foreignAddress;
                }

                // A false check-request flag is treated like a missing one and leaves
                // StatusCheckRequest unset.
                if (statusCheckRequest != null && statusCheckRequest.Value)
                {
                    address.StatusCheckRequest = statusCheckRequest;
                }

                // The wrapper's Element, not the wrapper itself, is returned to the caller.
                return address.Element;
            }
            else
            {
                // With no structured columns, the whole address is carried as free text taken from
                // additional_data.
                return new TAddressFree
                {
                    FreeAddressItem = new TAddressFreeFreeItem
                    {
                        Text = data.GetCellValue(0, 0, "additional_data").To<string>()
                    }
                };
            }
        }
    }
}

using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Models;

namespace Allabex.WebNext.Budget.Controllers.Dto;

/// <summary>
/// Ответ на запрос
/// </summary>
public class LoadOutcomeResponseDto : ProxyStoreResponse<DocumentEditOutcome, string, LoadOutcomeResponseDto>
{
   
}
/// <summary>
/// Ответ на запрос
/// </summary>
public class LoadSplitSchemaResponseDto : ProxyStoreResponse<SchemasEditDto, string, LoadSplitSchemaResponseDto>
{
   
}
/// <summary>
/// Ответ на запрос
/// </summary>
public class LoadDataResponseDto : ProxyStoreResponse<LoadDataDto, string, LoadDataResponseDto>
{
   
}
/// <summary>
/// Ответ на запрос
/// </summary>
public class LoadTableResponseDto : ProxyStoreResponse<DataTable, string, LoadTableResponseDto>
{
      
}
/// <summary>
/// Ответ на запрос расщепления
/// </summary>
public class EditDispenseTableResponseDto : ProxyStoreResponse<string, EditDispenseTableResponseDto>
{
    
}

namespace Allabex.WebNext.GZ.RtsWebService {
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi", ConfigurationName="Allabex.WebNext.GZ.RtsWebService.IRtsWebService")]
    public interface IRtsWebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Authorize", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AuthorizeAsync(string clientId, string schemaVersion, string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUIToken" +
            "", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUITokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUITokenApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUITokenSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUITokenAsync(string clientId, string schemaVersion, string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeByTok" +
            "en", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeByTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeByTokenApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AuthorizeByTokenSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AuthorizeByTokenAsync(string clientId, string schemaVersion, string securityToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreatePurcha" +
            "se", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreatePurchaseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreatePurchaseApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreatePurchaseSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> CreatePurchaseAsync(string uniqueToken, string purchaseNoticeXml, byte[] purchaseNoticeXmlSign);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrgani" +
            "zationEmployees", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationEmployeesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationEmployeesApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationEmployeesSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetOrganizationEmployeesAsync(string uniqueToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftPr" +
            "otocolRebiddingDates", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolRe" +
            "biddingDatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolRebidding" +
            "DatesApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolRebiddingDatesSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveShiftProtocolRebiddingDatesAsync(string uniqueToken, string purchaseNoticeXml, int[] tradeLotOrderNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftPr" +
            "otocolDates", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolDatesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolDatesApplicati" +
            "onFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveShiftProtocolDatesSystemFaultF" +
            "ault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveShiftProtocolDatesAsync(string uniqueToken, string purchaseNoticeXml, int[] tradeLotOrderNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreateElucid" +
            "ationDocumentation", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreateElucidationD" +
            "ocumentationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreateElucidationDocumentationApplicat" +
            "ionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/CreateElucidationDocumentationSystemFau" +
            "ltFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> CreateElucidationDocumentationAsync(string uniqueToken, string purchaseNoticeXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPur" +
            "chaseRejectionByUIS", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseR" +
            "ejectionByUISResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseRejectionByUISAppl" +
            "icationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseRejectionByUISSystemFau" +
            "ltFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseRejectionByUISAsync(string uniqueToken, string purchaseId, string purchaseRejection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UpdatePurcha" +
            "seNoticeProject", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UpdatePurchaseNoticePr" +
            "ojectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UpdatePurchaseNoticeProjectAppl" +
            "icationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UpdatePurchaseNoticeProjectSystemFau" +
            "ltFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UpdatePurchaseNoticeProjectAsync(string uniqueToken, string purchaseNoticeXml, byte[] purchaseNoticeXmlSign);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFileToP" +
            "urchaseNotice", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFileToPurchaseNotic" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFileToPurchaseNoticeApplicati" +
            "onFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFileToPurchaseNoticeSystemFaultF" +
            "ault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AddFileToPurchaseNoticeAsync(string uniqueToken, int purchaseId, System.Nullable<int> lotNumber, string fileName, string description, byte[] fileBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrgani" +
            "zationId", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationIdResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationIdApplication" +
            "FaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetOrganizationIdSystemFaultFaul" +
            "t", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetOrganizationIdAsync(string uniqueToken, string inn, string kpp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotPr" +
            "otocols", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotProtocolsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotProtocolsApplicationFault" +
            "Fault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotProtocolsSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotProtocolsAsync(string uniqueToken, int tradeId, int lotOrderNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCurre" +
            "ntProtocolType", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCurrentProtocolTypeR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCurrentProtocolTypeApp" +
            "licationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCurrentProtocolTypeSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetCurrentProtocolTypeAsync(string uniqueToken, int tradeId, System.Nullable<int> lotOrderNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProto" +
            "cols", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolsApplicationFaultF" +
            "ault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolsSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetProtocolsAsync(string uniqueToken, string protocolsQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProto" +
            "col", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolApplicationFaultFa" +
            "ult", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetProtocolSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetProtocolAsync(string uniqueToken, int protocolId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterP" +
            "rotocol", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolApplication" +
            "FaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterProtocolAsync(string uniqueToken, string protocolXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterE" +
            "xternalOrganizationProtocol", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterExte" +
            "rnalOrganizationProtocolResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterExternalOrganizati" +
            "onProtocolApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterExternalOrganizati" +
            "onProtocolSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterExternalOrganizationProtocolAsync(string uniqueToken, string protocolXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterP" +
            "rotocolByUis", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolByUisR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolByUisApplicat" +
            "ionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterProtocolByUisSystemFaultF" +
            "ault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterProtocolByUisAsync(string uniqueToken, string protocolType, string protocolXml, System.Nullable<int> purchaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "ase", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseApplicationFaultFau" +
            "lt", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseAsync(string uniqueToken, int procedureId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "ases", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesApplicationFaultF" +
            "ault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "asesIds", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesIdsApplicationFault" +
            "Fault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesIdsSystemFaultFaul" +
            "t", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesIdsAsync(string clientId, string purchaseType, string fromDate, string toDate, string actionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUpdat" +
            "edTradeFromDraft", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUpdatedTradeFro" +
            "mDraftResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUpdatedTradeFromDraftApplic" +
            "ationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUpdatedTradeFromDraftSystemFault" +
            "Fault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUpdatedTradeFromDraftAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPublis" +
            "hedPurchaseNoticeData", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPublishedPu" +
            "rchaseNoticeDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPublishedPurchaseNoticeDat" +
            "aApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPublishedPurchaseNoticeDataSy" +
            "stemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPublishedPurchaseNoticeDataAsync(string clientId, int procedureId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarif" +
            "icationRequest", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationRequ" +
            "estResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationRequestApplic" +
            "ationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationRequestSystemFault" +
            "Fault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetClarificationRequestAsync(string uniqueToken, int procedureId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarif" +
            "icationRequests", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationReq" +
            "uestsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationRequestsAppl" +
            "icationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetClarificationRequestsSyste" +
            "mFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetClarificationRequestsAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Register" +
            "Clarification", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterClarifica" +
            "tionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterClarificationApplica" +
            "tionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterClarificationSystemFau" +
            "ltFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterClarificationAsync(string uniqueToken, string clarificationResponseXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "aseRejection", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejection" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejectionAppli" +
            "cationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejectionSystemF" +
            "aultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseRejectionAsync(string uniqueToken, int purchaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "aseRejections", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejectio" +
            "nsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejectionsApp" +
            "licationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchaseRejectionsSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseRejectionsAsync(string uniqueToken, int purchaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurch" +
            "asesRejectionsByQuery", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesR" +
            "ejectionsByQueryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesRejection" +
            "sByQueryApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetPurchasesRejectionsByQueryS" +
            "ystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesRejectionsByQueryAsync(string uniqueToken, string purchaseRejectionsQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLots", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotsApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotsSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotsAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotA" +
            "pplications", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationsApplica" +
            "tionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationsSystemFault" +
            "Fault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotApplicationsAsync(string uniqueToken, int purchaseId, int lotOrderNumber, bool isWithTempPackFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotA" +
            "pplication", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationApplicationF" +
            "aultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotApplicationSystemFaultF" +
            "ault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotApplicationAsync(string uniqueToken, int purchaseId, int lotOrderNumber, int applicationOrderNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFile", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<byte[]> GetFileAsync(string uniqueToken, System.Guid fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileEx", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileExResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileExApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetFileExSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetFileExAsync(string uniqueToken, System.Guid fileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocume" +
            "nt", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocumentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocumentApplicationF" +
            "aultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocumentSystemFaul" +
            "tFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.CommonServiceResponse> UploadDocumentAsync(Allabex.WebNext.GZ.RtsWebService.UploadDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddDocume" +
            "ntReference", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddDocumentReferenceRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddDocumentReferenceAppli" +
            "cationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddDocumentReferenceSystemF" +
            "aultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.CommonServiceResponse> AddDocumentReferenceAsync(Allabex.WebNext.GZ.RtsWebService.AddDocumentReferenceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocW" +
            "ithoutSignValidation", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocWithout" +
            "SignValidationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocWithoutSignValidationA" +
            "pplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocWithoutSignValidationS" +
            "ystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadDocWithoutSignValidationAsync(string uniqueToken, string fileName, string description, byte[] fileBytes, string externalFileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadD" +
            "ocExternalEx", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocExternalExRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocExternalExAppli" +
            "cationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadDocExternalExSystemF" +
            "aultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadDocExternalExAsync(string uniqueToken, string fileName, string description, byte[] fileBytes, string sign, string externalFileID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComi" +
            "ssions", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionsApplicationFaultF" +
            "ault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionsSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetComissionsAsync(string uniqueToken, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComi" +
            "ssion", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionApplicationFaultF" +
            "ault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetComissionSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetComissionAsync(string uniqueToken, int comissionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Register" +
            "PurchaseRejection", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurcha" +
            "seRejectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseRejectionApp" +
            "licationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseRejectionSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseRejectionAsync(string uniqueToken, string purchaseRejection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Registe" +
            "rPurchaseNoticeUisNumber", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPu" +
            "rchaseNoticeUisNumberResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseNoticeUisNum" +
            "berApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterPurchaseNoticeUisNumberSyste" +
            "mFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseNoticeUisNumberAsync(string uniqueToken, int procedureId, string uisId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Register" +
            "ContractPerformance", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterCont" +
            "ractPerformanceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractPerformance" +
            "ApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractPerformanceSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractPerformanceAsync(string uniqueToken, string contractPerformance);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCont" +
            "ractPerformance", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerfo" +
            "rmanceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerformanceA" +
            "pplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerformanceSyst" +
            "emFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractPerformanceAsync(string uniqueToken, int contractPerformanceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCont" +
            "ractPerformances", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerfo" +
            "rmancesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerformancesA" +
            "pplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractPerformancesSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractPerformancesAsync(string uniqueToken, int contractId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCont" +
            "racts", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractsApplicationFaul" +
            "tFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractsSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractsAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Register" +
            "Contract", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractApplicati" +
            "onFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractSystemFaultF" +
            "ault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractAsync(string uniqueToken, string contract);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContr" +
            "act", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractApplicationFaul" +
            "tFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractAsync(string uniqueToken, int contractId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotC" +
            "ontracts", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotContractsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotContractsApplicati" +
            "onFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetLotContractsSystemFault" +
            "Fault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotContractsAsync(string uniqueToken, int purchaseId, int lotOrderNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCont" +
            "ractCancellations", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCanc" +
            "ellationsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCancellatio" +
            "nsApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCancellations" +
            "SystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractCancellationsAsync(string uniqueToken, int contractId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetCont" +
            "ractCancellation", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCanc" +
            "ellationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCancellatio" +
            "nApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetContractCancellationS" +
            "ystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractCancellationAsync(string uniqueToken, int contractCancellationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Register" +
            "ContractCancellation", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterCont" +
            "ractCancellationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractCancella" +
            "tionApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/RegisterContractCancellation" +
            "SystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractCancellationAsync(string uniqueToken, string contractCancellation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Delete" +
            "PurchaseDraft", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/DeletePurchaseDraft" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/DeletePurchaseDraftAppl" +
            "icationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/DeletePurchaseDraftSystemF" +
            "aultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> DeletePurchaseDraftAsync(string uniqueToken, int purchaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Delete" +
            "CustomerCommissionConsiderationProtocol", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebServ" +
            "ice/DeleteCustomerCommissionConsiderationProtocolResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/DeleteCustomerCommiss" +
            "ionConsiderationProtocolApplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/DeleteCustomerCommission" +
            "ConsiderationProtocolSystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> DeleteCustomerCommissionConsiderationProtocolAsync(string uniqueToken, int protocolId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveTra" +
            "deLotsCancelDrafts", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveTradeLotsCa" +
            "ncelDraftsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveTradeLotsCancelDraftsApp" +
            "licationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SaveTradeLotsCancelDraftsSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveTradeLotsCancelDraftsAsync(string uniqueToken, string purchaseLotCancellationXml, int tradeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUISIn" +
            "tegrationSaga", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUISIntegrationSag" +
            "aResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUISIntegrationSagaApp" +
            "licationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetUISIntegrationSagaSys" +
            "temFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUISIntegrationSagaAsync(string uniqueToken, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFil" +
            "esToProtocol", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFilesToProtocolRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFilesToProtocolApplica" +
            "tionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/AddFilesToProtocolSystemF" +
            "aultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AddFilesToProtocolAsync(string uniqueToken, System.Nullable<int> protocolId, int tradeId, int[] tradeLotOrderNumbers, Allabex.WebNext.GZ.RtsWebService.ProtocolTypeEnum protocolType, System.Guid[] fileGuids, bool isShiftPeriodPossible);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignFile" +
            "", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignFileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignFileApplicationFaultFaul" +
            "t", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignFileSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SignFileAsync(string uniqueToken, System.Guid fileId, byte[] signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadP" +
            "lan", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanApplicationFault" +
            "Fault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadPlanAsync(string uniqueToken, string plan, System.Nullable<int> planId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadP" +
            "lanPositions", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanPositionsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanPositionsApplica" +
            "tionFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/UploadPlanPositionsSystemFault" +
            "Fault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadPlanPositionsAsync(string uniqueToken, string planAdditionalPositions, int planId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetActu" +
            "alDocumentInfo", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetActualDocumentI" +
            "nfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetActualDocumentInfoApplic" +
            "ationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetActualDocumentInfoSystemFa" +
            "ultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetActualDocumentInfoAsync(string uniqueToken, int id, int documentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignDeal", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignDealResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignDealApplicationFaultFa" +
            "ult", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SignDealSystemFaultFault" +
            "", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SignDealAsync(string uniqueToken, string request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetSuppl" +
            "ierSignatures", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetSupplierSignatur" +
            "esResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetSupplierSignaturesAp" +
            "plicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/GetSupplierSignaturesSy" +
            "stemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetSupplierSignaturesAsync(string uniqueToken, int[] dealIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Synchr" +
            "onizePurchaseStates", ReplyAction="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/Synchronize" +
            "PurchaseStatesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.ApplicationFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SynchronizePurchaseStatesA" +
            "pplicationFaultFault", Name="ApplicationFault", Namespace="http://basetrade.ru/public/common")]
        [System.ServiceModel.FaultContractAttribute(typeof(Allabex.WebNext.GZ.RtsWebService.SystemFault), Action="http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi/IRtsWebService/SynchronizePurchaseStatesS" +
            "ystemFaultFault", Name="SystemFault", Namespace="http://basetrade.ru/public/common")]
        System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SynchronizePurchaseStatesAsync(string uniqueToken, string purchasesSynchronizationXml);
    }
}

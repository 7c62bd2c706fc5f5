namespace Allabex.WebNext.GZ.RtsWebService {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    public partial class RtsWebServiceClient : System.ServiceModel.ClientBase<Allabex.WebNext.GZ.RtsWebService.IRtsWebService>, Allabex.WebNext.GZ.RtsWebService.IRtsWebService {
        /// <summary>
        /// Implement this partial method to configure the service endpoint.
        /// </summary>
        /// <param name="serviceEndpoint">The endpoint to configure</param>
        /// <param name="clientCredentials">The client credentials</param>
        static partial void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, System.ServiceModel.Description.ClientCredentials clientCredentials);
        
        public RtsWebServiceClient() : 
                base(RtsWebServiceClient.GetDefaultBinding(), RtsWebServiceClient.GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.BasicHttpBinding_IRtsWebService.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public RtsWebServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(RtsWebServiceClient.GetBindingForEndpoint(endpointConfiguration), RtsWebServiceClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public RtsWebServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(RtsWebServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public RtsWebServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(RtsWebServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public RtsWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AuthorizeAsync(string clientId, string schemaVersion, string userName, string password) {
            return base.Channel.AuthorizeAsync(clientId, schemaVersion, userName, password);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUITokenAsync(string clientId, string schemaVersion, string userName, string password) {
            return base.Channel.GetUITokenAsync(clientId, schemaVersion, userName, password);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AuthorizeByTokenAsync(string clientId, string schemaVersion, string securityToken) {
            return base.Channel.AuthorizeByTokenAsync(clientId, schemaVersion, securityToken);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> CreatePurchaseAsync(string uniqueToken, string purchaseNoticeXml, byte[] purchaseNoticeXmlSign) {
            return base.Channel.CreatePurchaseAsync(uniqueToken, purchaseNoticeXml, purchaseNoticeXmlSign);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetOrganizationEmployeesAsync(string uniqueToken) {
            return base.Channel.GetOrganizationEmployeesAsync(uniqueToken);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveShiftProtocolRebiddingDatesAsync(string uniqueToken, string purchaseNoticeXml, int[] tradeLotOrderNumbers) {
            return base.Channel.SaveShiftProtocolRebiddingDatesAsync(uniqueToken, purchaseNoticeXml, tradeLotOrderNumbers);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveShiftProtocolDatesAsync(string uniqueToken, string purchaseNoticeXml, int[] tradeLotOrderNumbers) {
            return base.Channel.SaveShiftProtocolDatesAsync(uniqueToken, purchaseNoticeXml, tradeLotOrderNumbers);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> CreateElucidationDocumentationAsync(string uniqueToken, string purchaseNoticeXml) {
            return base.Channel.CreateElucidationDocumentationAsync(uniqueToken, purchaseNoticeXml);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseRejectionByUISAsync(string uniqueToken, string purchaseId, string purchaseRejection) {
            return base.Channel.RegisterPurchaseRejectionByUISAsync(uniqueToken, purchaseId, purchaseRejection);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UpdatePurchaseNoticeProjectAsync(string uniqueToken, string purchaseNoticeXml, byte[] purchaseNoticeXmlSign) {
            return base.Channel.UpdatePurchaseNoticeProjectAsync(uniqueToken, purchaseNoticeXml, purchaseNoticeXmlSign);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AddFileToPurchaseNoticeAsync(string uniqueToken, int purchaseId, System.Nullable<int> lotNumber, string fileName, string description, byte[] fileBytes) {
            return base.Channel.AddFileToPurchaseNoticeAsync(uniqueToken, purchaseId, lotNumber, fileName, description, fileBytes);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetOrganizationIdAsync(string uniqueToken, string inn, string kpp) {
            return base.Channel.GetOrganizationIdAsync(uniqueToken, inn, kpp);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotProtocolsAsync(string uniqueToken, int tradeId, int lotOrderNumber) {
            return base.Channel.GetLotProtocolsAsync(uniqueToken, tradeId, lotOrderNumber);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetCurrentProtocolTypeAsync(string uniqueToken, int tradeId, System.Nullable<int> lotOrderNumber) {
            return base.Channel.GetCurrentProtocolTypeAsync(uniqueToken, tradeId, lotOrderNumber);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetProtocolsAsync(string uniqueToken, string protocolsQuery) {
            return base.Channel.GetProtocolsAsync(uniqueToken, protocolsQuery);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetProtocolAsync(string uniqueToken, int protocolId) {
            return base.Channel.GetProtocolAsync(uniqueToken, protocolId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterProtocolAsync(string uniqueToken, string protocolXml) {
            return base.Channel.RegisterProtocolAsync(uniqueToken, protocolXml);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterExternalOrganizationProtocolAsync(string uniqueToken, string protocolXml) {
            return base.Channel.RegisterExternalOrganizationProtocolAsync(uniqueToken, protocolXml);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterProtocolByUisAsync(string uniqueToken, string protocolType, string protocolXml, System.Nullable<int> purchaseId) {
            return base.Channel.RegisterProtocolByUisAsync(uniqueToken, protocolType, protocolXml, purchaseId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseAsync(string uniqueToken, int procedureId) {
            return base.Channel.GetPurchaseAsync(uniqueToken, procedureId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesAsync(string uniqueToken, string query) {
            return base.Channel.GetPurchasesAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesIdsAsync(string clientId, string purchaseType, string fromDate, string toDate, string actionType) {
            return base.Channel.GetPurchasesIdsAsync(clientId, purchaseType, fromDate, toDate, actionType);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUpdatedTradeFromDraftAsync(string uniqueToken, string query) {
            return base.Channel.GetUpdatedTradeFromDraftAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPublishedPurchaseNoticeDataAsync(string clientId, int procedureId) {
            return base.Channel.GetPublishedPurchaseNoticeDataAsync(clientId, procedureId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetClarificationRequestAsync(string uniqueToken, int procedureId) {
            return base.Channel.GetClarificationRequestAsync(uniqueToken, procedureId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetClarificationRequestsAsync(string uniqueToken, string query) {
            return base.Channel.GetClarificationRequestsAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterClarificationAsync(string uniqueToken, string clarificationResponseXml) {
            return base.Channel.RegisterClarificationAsync(uniqueToken, clarificationResponseXml);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseRejectionAsync(string uniqueToken, int purchaseId) {
            return base.Channel.GetPurchaseRejectionAsync(uniqueToken, purchaseId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchaseRejectionsAsync(string uniqueToken, int purchaseId) {
            return base.Channel.GetPurchaseRejectionsAsync(uniqueToken, purchaseId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetPurchasesRejectionsByQueryAsync(string uniqueToken, string purchaseRejectionsQuery) {
            return base.Channel.GetPurchasesRejectionsByQueryAsync(uniqueToken, purchaseRejectionsQuery);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotsAsync(string uniqueToken, string query) {
            return base.Channel.GetLotsAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotApplicationsAsync(string uniqueToken, int purchaseId, int lotOrderNumber, bool isWithTempPackFile) {
            return base.Channel.GetLotApplicationsAsync(uniqueToken, purchaseId, lotOrderNumber, isWithTempPackFile);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotApplicationAsync(string uniqueToken, int purchaseId, int lotOrderNumber, int applicationOrderNumber) {
            return base.Channel.GetLotApplicationAsync(uniqueToken, purchaseId, lotOrderNumber, applicationOrderNumber);
        }
        
        public System.Threading.Tasks.Task<byte[]> GetFileAsync(string uniqueToken, System.Guid fileId) {
            return base.Channel.GetFileAsync(uniqueToken, fileId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetFileExAsync(string uniqueToken, System.Guid fileId) {
            return base.Channel.GetFileExAsync(uniqueToken, fileId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.CommonServiceResponse> UploadDocumentAsync(Allabex.WebNext.GZ.RtsWebService.UploadDocumentRequest request) {
            return base.Channel.UploadDocumentAsync(request);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.CommonServiceResponse> AddDocumentReferenceAsync(Allabex.WebNext.GZ.RtsWebService.AddDocumentReferenceRequest request) {
            return base.Channel.AddDocumentReferenceAsync(request);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadDocWithoutSignValidationAsync(string uniqueToken, string fileName, string description, byte[] fileBytes, string externalFileId) {
            return base.Channel.UploadDocWithoutSignValidationAsync(uniqueToken, fileName, description, fileBytes, externalFileId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadDocExternalExAsync(string uniqueToken, string fileName, string description, byte[] fileBytes, string sign, string externalFileID) {
            return base.Channel.UploadDocExternalExAsync(uniqueToken, fileName, description, fileBytes, sign, externalFileID);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetComissionsAsync(string uniqueToken, bool isActive) {
            return base.Channel.GetComissionsAsync(uniqueToken, isActive);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetComissionAsync(string uniqueToken, int comissionId) {
            return base.Channel.GetComissionAsync(uniqueToken, comissionId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseRejectionAsync(string uniqueToken, string purchaseRejection) {
            return base.Channel.RegisterPurchaseRejectionAsync(uniqueToken, purchaseRejection);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterPurchaseNoticeUisNumberAsync(string uniqueToken, int procedureId, string uisId) {
            return base.Channel.RegisterPurchaseNoticeUisNumberAsync(uniqueToken, procedureId, uisId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractPerformanceAsync(string uniqueToken, string contractPerformance) {
            return base.Channel.RegisterContractPerformanceAsync(uniqueToken, contractPerformance);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractPerformanceAsync(string uniqueToken, int contractPerformanceId) {
            return base.Channel.GetContractPerformanceAsync(uniqueToken, contractPerformanceId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractPerformancesAsync(string uniqueToken, int contractId) {
            return base.Channel.GetContractPerformancesAsync(uniqueToken, contractId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractsAsync(string uniqueToken, string query) {
            return base.Channel.GetContractsAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractAsync(string uniqueToken, string contract) {
            return base.Channel.RegisterContractAsync(uniqueToken, contract);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractAsync(string uniqueToken, int contractId) {
            return base.Channel.GetContractAsync(uniqueToken, contractId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetLotContractsAsync(string uniqueToken, int purchaseId, int lotOrderNumber) {
            return base.Channel.GetLotContractsAsync(uniqueToken, purchaseId, lotOrderNumber);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractCancellationsAsync(string uniqueToken, int contractId) {
            return base.Channel.GetContractCancellationsAsync(uniqueToken, contractId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetContractCancellationAsync(string uniqueToken, int contractCancellationId) {
            return base.Channel.GetContractCancellationAsync(uniqueToken, contractCancellationId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> RegisterContractCancellationAsync(string uniqueToken, string contractCancellation) {
            return base.Channel.RegisterContractCancellationAsync(uniqueToken, contractCancellation);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> DeletePurchaseDraftAsync(string uniqueToken, int purchaseId) {
            return base.Channel.DeletePurchaseDraftAsync(uniqueToken, purchaseId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> DeleteCustomerCommissionConsiderationProtocolAsync(string uniqueToken, int protocolId) {
            return base.Channel.DeleteCustomerCommissionConsiderationProtocolAsync(uniqueToken, protocolId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SaveTradeLotsCancelDraftsAsync(string uniqueToken, string purchaseLotCancellationXml, int tradeId) {
            return base.Channel.SaveTradeLotsCancelDraftsAsync(uniqueToken, purchaseLotCancellationXml, tradeId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetUISIntegrationSagaAsync(string uniqueToken, string query) {
            return base.Channel.GetUISIntegrationSagaAsync(uniqueToken, query);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> AddFilesToProtocolAsync(string uniqueToken, System.Nullable<int> protocolId, int tradeId, int[] tradeLotOrderNumbers, Allabex.WebNext.GZ.RtsWebService.ProtocolTypeEnum protocolType, System.Guid[] fileGuids, bool isShiftPeriodPossible) {
            return base.Channel.AddFilesToProtocolAsync(uniqueToken, protocolId, tradeId, tradeLotOrderNumbers, protocolType, fileGuids, isShiftPeriodPossible);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SignFileAsync(string uniqueToken, System.Guid fileId, byte[] signature) {
            return base.Channel.SignFileAsync(uniqueToken, fileId, signature);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadPlanAsync(string uniqueToken, string plan, System.Nullable<int> planId) {
            return base.Channel.UploadPlanAsync(uniqueToken, plan, planId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> UploadPlanPositionsAsync(string uniqueToken, string planAdditionalPositions, int planId) {
            return base.Channel.UploadPlanPositionsAsync(uniqueToken, planAdditionalPositions, planId);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetActualDocumentInfoAsync(string uniqueToken, int id, int documentType) {
            return base.Channel.GetActualDocumentInfoAsync(uniqueToken, id, documentType);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SignDealAsync(string uniqueToken, string request) {
            return base.Channel.SignDealAsync(uniqueToken, request);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> GetSupplierSignaturesAsync(string uniqueToken, int[] dealIds) {
            return base.Channel.GetSupplierSignaturesAsync(uniqueToken, dealIds);
        }
        
        public System.Threading.Tasks.Task<Allabex.WebNext.GZ.RtsWebService.WebServiceResponse> SynchronizePurchaseStatesAsync(string uniqueToken, string purchasesSynchronizationXml) {
            return base.Channel.SynchronizePurchaseStatesAsync(uniqueToken, purchasesSynchronizationXml);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IRtsWebService)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IRtsWebService)) {
                return new System.ServiceModel.EndpointAddress("https://mz-stable.rts-tender.ru/customer/api/RtsWebService.svc");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return RtsWebServiceClient.GetBindingForEndpoint(EndpointConfiguration.BasicHttpBinding_IRtsWebService);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return RtsWebServiceClient.GetEndpointAddress(EndpointConfiguration.BasicHttpBinding_IRtsWebService);
        }
        
        public enum EndpointConfiguration {
            
            BasicHttpBinding_IRtsWebService,
        }
    }
}

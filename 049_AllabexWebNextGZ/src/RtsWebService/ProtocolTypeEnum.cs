namespace Allabex.WebNext.GZ.RtsWebService
{
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProtocolTypeEnum", Namespace="http://schemas.datacontract.org/2004/07/Rts.Market.Shared.Contracts.Documents")]
    public enum ProtocolTypeEnum : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DealRejectProtocol = 25,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuctionOpeningProtocol = 108,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuctionConsiderationProtocol = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuctionTradingProtocol = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuctionResultProtocol = 110,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReductionOpeningProtocol = 109,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReductionConsiderationProtocol = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReductionTradingProtocol = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReductionResultProtocol = 111,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderOpeningProtocol = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderConsiderationProtocol = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderEvaluationProtocol = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderConsiderationEvaluationProtocol = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderRetradingProtocol = 17,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TenderResultProtocol = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestOpeningProtocol = 31,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestConsiderationProtocol = 32,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestEvaluationProtocol = 33,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestConsiderationEvaluationProtocol = 34,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestRetradingProtocol = 35,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequestResultProtocol = 21,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriceRequestOpeningProtocol = 41,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriceRequestConsiderationProtocol = 42,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriceRequestRetradingProtocol = 43,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriceRequestResultProtocol = 44,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestOpeningProtocol = 49,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestConsiderationProtocol = 50,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestRtcEvaluationProtocol = 112,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestRetradingProtocol = 51,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestResultProtocol = 52,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommercialPriceRequestOpeningProtocol = 45,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommercialPriceRequestConsiderationProtocol = 46,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommercialPriceRequestRetradingProtocol = 47,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CommercialPriceRequestResultProtocol = 48,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Auction2FirstPartsConsiderationProtocol = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Auction2TradingProtocol = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Auction2SecondPartsConsiderationProtocol = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Auction2SingleApplicationConsiderationProtocol = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reduction2FirstPartsConsiderationProtocol = 36,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reduction2TradingProtocol = 37,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reduction2SecondPartsConsiderationProtocol = 38,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reduction2SingleApplicationConsiderationProtocol = 39,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SingleSupplierProtocol = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestMosConsiderationProtocol = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotationsRequestMosTradingProtocol = 19,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrequalificationConsiderationProtocol = 53,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsOpeningProtocol = 55,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsConsiderationProtocol = 56,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsEvaluationProtocol = 57,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsConsiderationEvaluationProtocol = 58,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsRetradingProtocol = 59,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveNegotiationsResultProtocol = 54,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SimpleCommercialPriceRequestConsiderationProtocol = 61,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PreliminaryStageProtocol = 60,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriceRequestTumenProtocol = 100,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ShiftTimePeriodProtocol = 101,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CheckOwnersChainProtocol = 102,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InterRaoResultProtocol = 103,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrequalificationOpeningProtocol = 104,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrequalificationEvaluationProtocol = 105,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrequalificationConsiderationEvaluationProtocol = 106,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompetitiveSelectionTradingProtocol = 107,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateRetradingProtocol = 113,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FskAboutResultProtocol = 114,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecificationsDiscussionProtocol = 115,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecificationProposalsDiscussionProtocol = 116,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FirstPartsConsiderationProtocol = 117,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FirstPartsConsiderationEvaluationProtocol = 118,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResultProtocol = 119,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QualificationProtocol = 120,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TradingProtocol = 121,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SecondPartsConsiderationProtocol = 122,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ChangeDealTermsProtocol = 123,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SecondPartsConsiderationProtocolEvaluation = 124,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OpeningProtocol = 125,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConsiderationProtocol = 127,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EvaluationProtocol = 128,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConsiderationEvaluationProtocol = 129,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetradingProtocol = 130,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AdditionalOffersComparisonProtocol = 131,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Tender2SingleApplicationConsiderationEvaluationProtocol = 132,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationRequest2SingleApplicationConsiderationEvaluationProtocol = 133,
    }
}

namespace Allabex.SMEV.WS.Cryptography.Algorithms
{
    /// <summary>
    /// These values are cast to int and stored as CryptoAlg.AlgID, then cast back for dictionary
    /// keys, so the two must keep matching.
    /// </summary>
    public enum HashAlgID
    {
        GOST_R_3411_94,              // ГОСТ Р 34.11-94
        GOST_R_3411_2012_256,        // ГОСТ Р 34.11-2012 256
        GOST_R_3411_2012_512         // ГОСТ Р 34.11-2012 512
    }

    public enum SignAlgID
    {
        GOST_R_3410_94,              // ГОСТ Р 34.10-94
        GOST_R_3410_2001,            // ГОСТ Р 34.10-2001
        GOST_R_3410_2012_256,        // ГОСТ Р 34.10-2012 256
        GOST_R_3410_2012_512         // ГОСТ Р 34.10-2012 512
    }
}

/*
 * Holds one PGP public key packet with its trust packet and signatures, and derives its
 * fingerprint, key id and strength once in ComputeFingerprint, or copies them from another key. A
 * key counts as a master key when subkeySignatures is null; its signatures then sit in
 * keySignatures and in idSignatures, which runs parallel by index with userIds and idTrusts. A
 * sub-key keeps all its signatures in subkeySignatures. The static Add and Remove methods build a
 * new key through the copy constructor, edit that key's lists and return it. Encode writes the
 * packets back as key, trust, then signatures and ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary> A PGP public key. </summary>
internal sealed class PgpPublicKey
{
    private long keyId;
    private byte[] fingerprint;
    private int keyStrength;
    internal PublicKeyPacket keyPacket;
    internal KeyTrustPacket trustPacket;
    /// <summary>
    /// Null for a master key. For a sub-key it is the only signature list that GetAllSignatures,
    /// IsRevoked and Encode read.
    /// </summary>
    internal IList subkeySignatures;
    internal IList keySignatures = CollectionUtilities.smethod_4();
    /// <summary>
    /// Holds both strings and UserAttributes. The entry at the same index in idTrusts is its trust
    /// packet or null, and the entry in idSignatures is its list of signatures.
    /// </summary>
    internal IList userIds = CollectionUtilities.smethod_4();
    internal IList idTrusts = CollectionUtilities.smethod_4();
    internal IList idSignatures = CollectionUtilities.smethod_4();

    public int GetAlgorithm()
    {
        return this.keyPacket.method_1();
    }

    /// <summary>
    /// The time this key was created.
    /// </summary>
    public DateTime GetCreationTime()
    {
        return this.keyPacket.method_4();
    }

    /// <summary>
    /// Return the number of days this key is valid for after the creation time.
    /// A value of zero means the key never expires.
    /// </summary>
    public int GetValidityDays()
    {
        // When method_1 is 3 or less the packet stores a day count directly. Otherwise seconds are
        // converted, dropping partial days: 172800 s / 86400 = 2.
        if (this.keyPacket.method_1() <= 3)
            return this.keyPacket.method_3();

        return (int)(this.GetExpirationSeconds() / 86400L);
    }

    /// <summary>Return the trust data associated with this key, if any.</summary>
    public byte[] GetTrustData()
    {
        // Null when the key has no trust packet.
        if (this.trustPacket == null)
        {
            return null;
        }

        return this.trustPacket.method_1();
    }

    /// <summary>
    /// Return the number of seconds this key is valid for after the creation time.
    /// A value of zero means the key never expires.
    /// </summary>
    public long GetExpirationSeconds()
    {
        // For other keys, a master key tries each type in MasterKeyCertificationTypes in order and
        // takes the first self-signed hit. A sub-key looks at type 24 signatures from any signer.
        // The result is 0 when nothing matches.
        if (this.keyPacket.method_1() > 3)
        {
            if (this.IsMasterKey())
            {
                for (int i = 0; i != MasterKeyCertificationTypes.Length; i++)
                {
                    long seconds = this.GetExpirationTimeFromSignature(true, MasterKeyCertificationTypes[i]);
                    if (seconds >= 0)
                    {
                        return seconds;
                    }
                }
            }
            else
            {
                long seconds = this.GetExpirationTimeFromSignature(false, 24);
                if (seconds >= 0)
                {
                    return seconds;
                }
            }

            return 0;
        }

        // The cast to long comes before the multiplication so large day counts do not overflow
        // int: 30 days gives 2,592,000.
        return (long)this.keyPacket.method_3() * 24 * 60 * 60;
    }

    /// <summary>
    /// Only the first matching signature counts. The result is -1 when none matches, 0 when that
    /// signature has no hashed subpacket vector, and otherwise its method_8 value.
    /// </summary>
    private long GetExpirationTimeFromSignature(bool selfSigned, int signatureType)
    {
        foreach (SignaturePacket sig in this.GetSignaturesOfType(signatureType))
        {
            if (!selfSigned || sig.method_18() == this.GetKeyId())
            {
                SignatureSubpacketVector hashed = sig.method_23();
                if (hashed != null)
                {
                    return hashed.method_8();
                }

                return 0;
            }
        }

        return -1;
    }

    public long GetKeyId()
    {
        return this.keyId;
    }

    /// <returns>A copy of the finger print data</returns>
    public byte[] GetFingerprint()
    {
        // A clone is returned because keys built from other keys share the same fingerprint array.
        return (byte[])this.fingerprint.Clone();
    }

    public bool IsEncryptionKey()
    {
        PublicKeyAlgorithm algorithm = this.keyPacket.method_2();
        // Sign-only RSA and DSA give false.
        return (algorithm == PublicKeyAlgorithm.RsaGeneral
            || algorithm == PublicKeyAlgorithm.RsaEncrypt
            || algorithm == PublicKeyAlgorithm.ElGamalEncrypt
            || algorithm == PublicKeyAlgorithm.ElGamalGeneral);
    }

    public bool IsMasterKey()
    {
        return this.subkeySignatures == null;
    }

    public PublicKeyAlgorithm GetKeyAlgorithm()
    {
        return this.keyPacket.method_2();
    }

    public int GetExpiryDays()
    {
        // Returns keyStrength, which ComputeFingerprint sets or a constructor copies from another
        // key.
        return this.keyStrength;
    }

    public KeyParameters ToPublicKey()
    {
        try
        {
            // The cast in each case must match the class of the packet's key object.
            switch (this.keyPacket.method_2())
            {
                case PublicKeyAlgorithm.RsaGeneral:
                case PublicKeyAlgorithm.RsaEncrypt:
                case PublicKeyAlgorithm.RsaSign:
                {
                    RsaPublicBcpgKey rsaPub = (RsaPublicBcpgKey)this.keyPacket.method_5();
                    return new RsaPublicKeyParameters(false, rsaPub.method_1(), rsaPub.method_0());
                }
                case PublicKeyAlgorithm.Dsa:
                {
                    DsaPublicBcpgKey dsaPub = (DsaPublicBcpgKey)this.keyPacket.method_5();
                    return new DsaPublicKeyParameters(dsaPub.method_3(), new DsaParameters(dsaPub.method_1(), dsaPub.method_2(), dsaPub.method_0()));
                }
                case PublicKeyAlgorithm.ElGamalEncrypt:
                case PublicKeyAlgorithm.ElGamalGeneral:
                {
                    ElGamalPublicBcpgKey elK = (ElGamalPublicBcpgKey)this.keyPacket.method_5();
                    return new ElGamalPublicKeyParameters(elK.method_2(), new ElGamalParameters(elK.method_0(), elK.method_1()));
                }
                default:
                    throw new AppException("unknown public key algorithm encountered");
            }
        }
        catch (AppException e)
        {
            throw e;
        }
        catch (Exception e)
        {
            throw new AppException("exception constructing public key", e);
        }
    }

    /// <summary>
    /// Allows enumeration of any user IDs associated with the key.
    /// </summary>
    /// <returns> An <code>IEnumerable</code> of <code>string</code> objects.</returns>
    public IEnumerable GetUserIds()
    {
        // userIds mixes strings and UserAttributes, so only the strings are kept here.
        IList userIds = CollectionUtilities.smethod_4();
        foreach (object id in this.userIds)
        {
            if (id is string)
            {
                userIds.Add(id);
            }
        }

        return new ReadOnlyEnumerable(userIds);
    }

    /// <summary>
    /// Allows enumeration of any user attribute vectors associated with the key.
    /// </summary>
    /// <returns> An <code>IEnumerable</code> of <code>UserAttributes</code> objects.</returns>
    public IEnumerable GetUserAttributes()
    {
        IList userAttributes = CollectionUtilities.smethod_4();
        foreach (object id in this.userIds)
        {
            if (id is UserAttributes)
            {
                userAttributes.Add(id);
            }
        }

        return new ReadOnlyEnumerable(userAttributes);
    }

    public IEnumerable GetSignaturesForUserId(
        string id)
    {
        if (id == null)
        {
            throw new ArgumentNullException("id");
        }

        // Compared with Equals, and the first match's signature list is returned. The result is
        // null when no entry matches.
        for (int i = 0; i != this.userIds.Count; i++)
        {
            if (id.Equals(this.userIds[i]))
            {
                return new ReadOnlyEnumerable((IList)this.idSignatures[i]);
            }
        }

        return null;
    }

    public IEnumerable GetSignaturesForUserAttribute(
        UserAttributes userAttributes)
    {
        for (int i = 0; i != this.userIds.Count; i++)
        {
            if (userAttributes.Equals(this.userIds[i]))
            {
                return new ReadOnlyEnumerable((IList)this.idSignatures[i]);
            }
        }

        return null;
    }

    /**
     * Return all signatures associated with this key, including those on user IDs and attributes.
     *
     * @return an IEnumerable of signature packets.
     */
    public IEnumerable GetAllSignatures()
    {
        IList sigs;
        if (this.subkeySignatures != null)
        {
            sigs = this.subkeySignatures;
        }
        else
        {
            sigs = CollectionUtilities.smethod_6(this.keySignatures);
            // For a master key, key signatures come first, then each id's signatures in id order.
            foreach (ICollection e in this.idSignatures)
            {
                CollectionHelper.smethod_0(sigs, e);
            }
        }

        return new ReadOnlyEnumerable(sigs);
    }

    /**
     * Return the signatures of the given type associated with this key.
     *
     * @return an iterator (possibly empty) with signatures.
     */
    public IEnumerable GetSignaturesOfType(int signatureType)
    {
        IList sigs = CollectionUtilities.smethod_4();
        foreach (SignaturePacket sig in this.GetAllSignatures())
        {
            if (sig.method_17() == signatureType)
            {
                sigs.Add(sig);
            }
        }

        return new ReadOnlyEnumerable(sigs);
    }
    /// <summary>
    /// Return the public key encoded.
    /// </summary>
    /// <returns>The encoded public key bytes.</returns>
    public byte[] GetEncoded()
    {
        MemoryStream bOut = new MemoryStream();
        this.Encode(bOut);
        return bOut.ToArray();
    }

    public void Encode(Stream outStr)
    {
        // Packet order: the key, its optional trust packet, then for a master key the key
        // signatures and each id packet followed by its optional trust and its signatures. Every
        // non-string entry in userIds is cast to UserAttributes.
        BcpgOutputStream bcpgOut = BcpgOutputStream.smethod_0(outStr);

        // Public-Key Packet
        bcpgOut.method_5(this.keyPacket);

        if (this.trustPacket != null)
        {   // Trust
            bcpgOut.method_5(this.trustPacket);
        }

        if (this.subkeySignatures == null)          // Master
        {
            foreach (SignaturePacket sig in this.keySignatures)
            {
                sig.method_28(bcpgOut);
            }

            for (int i = 0; i != this.userIds.Count; i++)
            {
                if (this.userIds[i] is string)
                {
                    string id = (string)this.userIds[i];
                    bcpgOut.method_5(new UserIdPacket(id));
                }
                else
                {
                    UserAttributes v = (UserAttributes)this.userIds[i];
                    bcpgOut.method_5(new UserAttributePacket(v.method_2()));
                }

                // Reading idTrusts[i] needs idTrusts to run parallel with userIds.
                if (this.idTrusts[i] != null)
                {
                    bcpgOut.method_5((TrustPacket)this.idTrusts[i]);
                }

                foreach (SignaturePacket sig in (IList)this.idSignatures[i])
                {
                    sig.method_28(bcpgOut);
                }
            }
        }
        else                                // Sub-key
        {
            foreach (SignaturePacket sig in this.subkeySignatures)
            {
                sig.method_28(bcpgOut);
            }
        }
    }

    /// <summary>Return true if the key carries a revocation signature.</summary>
    /// <returns>False if no revocation signature of the key's kind is present.</returns>
    public bool IsRevoked()
    {
        // Checks only keySignatures for type 32 on a master key, or subkeySignatures for type 40
        // on a sub-key. Id signatures are not looked at, and the scan stops at the first hit.
        int ptr = 0;
        bool revoked = false;

        if (this.IsMasterKey())
        {
            while (!revoked && ptr < this.keySignatures.Count)
            {
                if (((SignaturePacket)this.keySignatures[ptr++]).method_17() == 32)
                {
                    revoked = true;
                }
            }
        }
        else
        {
            while (!revoked && ptr < this.subkeySignatures.Count)
            {
                if (((SignaturePacket)this.subkeySignatures[ptr++]).method_17() == 40)
                {
                    revoked = true;
                }
            }
        }

        return revoked;
    }

    /// <summary> Add a certification for an id to the given public key.
    ///
    /// </summary>
    /// <param name="key">The key the certification is to be added to.
    ///
    /// </param>
    /// <param name="id">The ID the certification is associated with.
    ///
    /// </param>
    /// <param name="certification">The new certification.
    ///
    /// </param>
    /// <returns> The re-certified key.
    /// </returns>
    public static PgpPublicKey AddUserIdCertification(
        PgpPublicKey key,
        string id,
        SignaturePacket certification)
    {
        return AddCert(key, id, certification);
    }

    public static PgpPublicKey AddUserAttributeCertification(
        PgpPublicKey key,
        UserAttributes userAttributes,
        SignaturePacket certification)
    {
        return AddCert(key, userAttributes, certification);
    }

    private static PgpPublicKey AddCert(
        PgpPublicKey key,
        object id,
        SignaturePacket certification)
    {
        // The edit goes to a new key built by the copy constructor, not to the key passed in.
        PgpPublicKey returnKey = new PgpPublicKey(key);

        IList certs = null;

        // The loop does not break, so with duplicate ids the last matching entry's list gets the
        // certification.
        for (int i = 0; i != returnKey.userIds.Count; i++)
        {
            if (id.Equals(returnKey.userIds[i]))
            {
                certs = (IList)returnKey.idSignatures[i];
            }
        }

        if (certs != null)
        {
            certs.Add(certification);
        }
        else
        {
            // A new id is added to all three parallel lists, with a null trust, so their indexes
            // stay aligned.
            certs = CollectionUtilities.smethod_4();
            certs.Add(certification);
            returnKey.userIds.Add(id);
            returnKey.idTrusts.Add(null);
            returnKey.idSignatures.Add(certs);
        }

        return returnKey;
    }

    public static PgpPublicKey RemoveUserAttribute(
        PgpPublicKey key,
        UserAttributes userAttributes)
    {
        return RemoveCert(key, userAttributes);
    }

    /// <summary> Remove any certifications associated with a given ID on a key.
    ///
    /// </summary>
    /// <param name="key">The key the certifications are to be removed from.
    ///
    /// </param>
    /// <param name="id">The ID that is to be removed.
    ///
    /// </param>
    /// <returns> The re-certified key, or null if the ID was not found.
    /// </returns>
    public static PgpPublicKey RemoveUserId(
        PgpPublicKey key,
        string id)
    {
        return RemoveCert(key, id);
    }

    /// <summary>
    /// Remove any certifications associated with a given ID on a key.
    /// </summary>
    /// <param name="key">The key the certifications are to be removed from.</param>
    /// <param name="id">The ID that is to be removed.</param>
    /// <returns>The re-certified key, or null if the ID was not found.</returns>
    private static PgpPublicKey RemoveCert(
        PgpPublicKey key,
        object id)
    {
        PgpPublicKey returnKey = new PgpPublicKey(key);
        bool found = false;

        // The i-- after RemoveAt looks again at the index that now holds the next entry. Example:
        // removing a from [a, b, a] leaves [b].
        for (int i = 0; i < returnKey.userIds.Count; i++)
        {
            if (id.Equals(returnKey.userIds[i]))
            {
                found = true;
                returnKey.userIds.RemoveAt(i);
                returnKey.idTrusts.RemoveAt(i);
                returnKey.idSignatures.RemoveAt(i);
                i--;
            }
        }

        // Null, not an unchanged copy, when no entry matched.
        if (!found)
        {
            return null;
        }

        return returnKey;
    }

    /// <summary>Remove the given certification for the key.</summary>
    /// <param name="key">The key the certifications are to be removed from.</param>
    /// <param name="id">The ID that is to be removed.</param>
    /// <param name="certification">The certfication to be removed.</param>
    /// <returns>The re-certified key, or null if the certification was not found.</returns>
    public static PgpPublicKey RemoveUserIdCertification(
        PgpPublicKey key,
        string id,
        SignaturePacket certification)
    {
        return RemoveCert(key, id, certification);
    }

    public static PgpPublicKey RemoveUserAttributeCertification(
        PgpPublicKey key,
        UserAttributes userAttributes,
        SignaturePacket certification)
    {
        return RemoveCert(key, userAttributes, certification);
    }

    private static PgpPublicKey RemoveCert(
        PgpPublicKey key,
        object id,
        SignaturePacket certification)
    {
        PgpPublicKey returnKey = new PgpPublicKey(key);
        bool found = false;

        for (int i = 0; i < returnKey.userIds.Count; i++)
        {
            // found takes the Contains result for each matching id in turn.
            if (id.Equals(returnKey.userIds[i]))
            {
                IList certs = (IList)returnKey.idSignatures[i];
                if (found = certs.Contains(certification))
                {
                    certs.Remove(certification);
                }
            }
        }

        if (!found)
        {
            return null;
        }

        return returnKey;
    }

    /// <summary>Remove the given certification from a key.
    /// </summary>
    /// <param name="key">The key the certification is to be removed from. </param>
    /// <param name="certification">The certfication to be removed. </param>
    /// <returns>The re-certified key. </returns>
    public static PgpPublicKey RemoveSignature(
        PgpPublicKey key,
        SignaturePacket certification)
    {
        PgpPublicKey returnKey = new PgpPublicKey(key);

        // The key's own list is searched first, with IndexOf matching by Equals.
        IList keys = returnKey.subkeySignatures != null ? returnKey.subkeySignatures : returnKey.keySignatures;
        int index = keys.IndexOf(certification);
        bool found;
        if (found = index >= 0)
        {
            keys.RemoveAt(index);
        }
        else
        {

            // Ids are read from the original key, and signatures are compared by reference. Each
            // hit passes returnKey through RemoveCert again, which builds a further copy.
            foreach (string userId in key.GetUserIds())
            {
                foreach (SignaturePacket cert in key.GetSignaturesForUserId(userId))
                {
                    if (certification == cert)
                    {
                        found = true;
                        returnKey = RemoveCert(returnKey, userId, certification);
                    }
                }
            }

            // User attributes are searched only when no user id held the signature.
            if (!found)
            {
                foreach (UserAttributes userAttribute in key.GetUserAttributes())
                {
                    foreach (SignaturePacket cert in key.GetSignaturesForUserAttribute(userAttribute))
                    {
                        if (certification == cert)
                        {
                            found = true;
                            returnKey = RemoveCert(returnKey, userAttribute, certification);
                        }
                    }
                }
            }
        }

        // Unlike RemoveCert, this returns a key even when the signature was found nowhere.
        return returnKey;
    }

    /// <summary>
    /// Add a revocation or some other key certification to a key.
    /// </summary>
    /// <param name="key">The key the revocation is to be added to.</param>
    /// <param name="certification">The new certification.</param>
    /// <returns>The re-certified key.</returns>
    public static PgpPublicKey AddRevocation(
        PgpPublicKey key,
        SignaturePacket certification)
    {
        // Rejects type 40 on a master key and type 32 on a sub-key, the two types IsRevoked looks
        // for. Any other type is accepted for either kind of key.
        if (key.IsMasterKey())
        {
            if (certification.method_17() == 40)
                throw new ArgumentException("signature type incorrect for master key revocation.");
        }
        else
        {
            if (certification.method_17() == 32)
                throw new ArgumentException("signature type incorrect for sub-key revocation.");
        }

        PgpPublicKey returnKey = new PgpPublicKey(key);

        if (returnKey.subkeySignatures != null)
        {
            returnKey.subkeySignatures.Add(certification);
        }
        else
        {
            returnKey.keySignatures.Add(certification);
        }

        return returnKey;
    }

    /// <summary>
    /// GetExpirationSeconds tries the types in this order.
    /// </summary>
    private static readonly int[] MasterKeyCertificationTypes =
        new int[] { 19, 18, 17, 16 };

    public PgpPublicKey(
        PublicKeyAlgorithm algorithm,
        KeyParameters pubKey,
        DateTime time)
    {
        INamed pub;

        // Parameters whose method_0 is true are rejected.
        if (pubKey.method_0())
        {
            throw new ArgumentException("Expected a public key", "pubKey");
        }

        if (pubKey is RsaPublicKeyParameters)
        {
            RsaPublicKeyParameters rK = (RsaPublicKeyParameters)pubKey;
            pub = new RsaPublicBcpgKey(rK.method_2(), rK.method_3());
        }
        else if (pubKey is DsaPublicKeyParameters)
        {
            DsaPublicKeyParameters dsK = (DsaPublicKeyParameters)pubKey;
            DsaParameters p = dsK.method_2();
            pub = new DsaPublicBcpgKey(p.method_0(), p.method_1(), p.method_2(), dsK.method_4());
        }
        else if (pubKey is ElGamalPublicKeyParameters)
        {
            ElGamalPublicKeyParameters elK = (ElGamalPublicKeyParameters)pubKey;
            ElGamalParameters p = elK.method_2();
            pub = new ElGamalPublicBcpgKey(p.method_0(), p.method_1(), elK.method_4());
        }
        else
        {
            throw new AppException("unknown key class");
        }

        // ComputeFingerprint reads this packet, so it must be set first.
        this.keyPacket = new PublicKeyPacket(algorithm, time, pub);
        this.userIds = CollectionUtilities.smethod_4();
        this.idSignatures = CollectionUtilities.smethod_4();

        try
        {
            // An IOException from the digest lookup in ComputeFingerprint is wrapped in an
            // AppException.
            this.ComputeFingerprint();
        }
        catch (IOException e)
        {
            throw new AppException("exception calculating keyId", e);
        }
    }

    /// <summary>
    /// Sub-key constructor; a null sigs list makes the result a master key.
    /// </summary>
    internal PgpPublicKey(
        PublicKeyPacket pgpPublicKeyPacket,
        KeyTrustPacket trustPkt,
        IList sigs)
    {
        this.keyPacket = pgpPublicKeyPacket;
        this.trustPacket = trustPkt;
        this.subkeySignatures = sigs;
        this.ComputeFingerprint();
    }

    /// <summary>
    /// Reuses the packet, fingerprint, key id and strength of pubKey without recomputing them; only
    /// the trust packet and signature list differ. The id lists keep their field initializer
    /// values.
    /// </summary>
    internal PgpPublicKey(
        PgpPublicKey pubKey,
        KeyTrustPacket trustPk,
        IList sigs)
    {
        this.keyPacket = pubKey.keyPacket;
        this.trustPacket = trustPk;
        this.subkeySignatures = sigs;
        this.fingerprint = pubKey.fingerprint;
        this.keyId = pubKey.keyId;
        this.keyStrength = pubKey.keyStrength;
    }

    internal PgpPublicKey(
        PgpPublicKey key)
    {
        // The static Add and Remove methods all build their result through this constructor.
        this.keyPacket = key.keyPacket;

        this.keySignatures = CollectionUtilities.smethod_6(key.keySignatures);

        this.userIds = CollectionUtilities.smethod_6(key.userIds);

        this.idTrusts = CollectionUtilities.smethod_6(key.idTrusts);

        this.idSignatures = CollectionUtilities.smethod_5(key.idSignatures.Count);
        for (int i = 0; i != key.idSignatures.Count; i++)
        {
            this.idSignatures.Add(CollectionUtilities.smethod_6((IList)key.idSignatures[i]));
        }

        if (key.subkeySignatures != null)
        {
            this.subkeySignatures = CollectionUtilities.smethod_5(key.subkeySignatures.Count);
            for (int i = 0; i != key.subkeySignatures.Count; i++)
            {
                this.subkeySignatures.Add(key.subkeySignatures[i]);
            }
        }

        // Fingerprint, key id and strength are taken over as they are, not recomputed.
        this.fingerprint = key.fingerprint;
        this.keyId = key.keyId;
        this.keyStrength = key.keyStrength;
    }

    internal PgpPublicKey(
        PublicKeyPacket publicKeyPacket,
        KeyTrustPacket trustPkt,
        IList keySigs,
        IList ids,
        IList idTrust,
        IList idSigs)
    {
        this.keyPacket = publicKeyPacket;
        this.trustPacket = trustPkt;
        this.keySignatures = keySigs;
        this.userIds = ids;
        this.idTrusts = idTrust;
        this.idSignatures = idSigs;

        this.ComputeFingerprint();
    }

    internal PgpPublicKey(
        PublicKeyPacket publicKeyPacket,
        IList ids,
        IList idSigs)
    {
        this.keyPacket = publicKeyPacket;
        this.userIds = ids;
        this.idSignatures = idSigs;

        ComputeFingerprint();
    }

    private void ComputeFingerprint()
    {
        INamed key = this.keyPacket.method_5();
        // This path casts the key to RsaPublicBcpgKey, so any other key class throws here.
        if (this.keyPacket.method_1() <= 3)
        {
            RsaPublicBcpgKey rsaK = (RsaPublicBcpgKey)key;
            this.keyId = rsaK.method_1().method_20();

            try
            {
                IByteBuffer digest = DigestUtilities.smethod_3("MD5");

                byte[] bytes = rsaK.method_1().method_41();
                digest.WriteBytes(bytes, 0, bytes.Length);
                bytes = rsaK.method_0().method_41();
                digest.WriteBytes(bytes, 0, bytes.Length);

                this.fingerprint = DigestUtilities.smethod_6(digest);
            }
            catch (Exception e)
            {
                // Digest failures become an IOException, which the public constructor turns into
                // an AppException.
                throw new IOException("can't find MD5", e);
            }

            this.keyStrength = rsaK.method_1().method_7();
        }
        else
        {
            byte[] kBytes = this.keyPacket.method_6();

            try
            {
                IByteBuffer digest = DigestUtilities.smethod_3("SHA1");

                digest.WriteByte(0x99);
                // The length goes in as two big-endian bytes: 269 gives 0x01 then 0x0D.
                digest.WriteByte((byte)(kBytes.Length >> 8));
                digest.WriteByte((byte)kBytes.Length);
                digest.WriteBytes(kBytes, 0, kBytes.Length);

                this.fingerprint = DigestUtilities.smethod_6(digest);
            }
            catch (Exception e)
            {
                throw new IOException("can't find SHA1", e);
            }

            // The last 8 fingerprint bytes, read big-endian. For a 20-byte SHA-1 digest these are
            // indexes 12 to 19, so trailing bytes 01 02 03 04 05 06 07 08 give 0x0102030405060708.
            this.keyId = (long)(this.fingerprint[this.fingerprint.Length - 8]) << 56
                | (long)(this.fingerprint[this.fingerprint.Length - 7] & 0xff) << 48
                | (long)(this.fingerprint[this.fingerprint.Length - 6] & 0xff) << 40
                | (long)(this.fingerprint[this.fingerprint.Length - 5] & 0xff) << 32
                | (long)(this.fingerprint[this.fingerprint.Length - 4] & 0xff) << 24
                | (long)(this.fingerprint[this.fingerprint.Length - 3] & 0xff) << 16
                | (long)(this.fingerprint[this.fingerprint.Length - 2] & 0xff) << 8
                | (long)(this.fingerprint[this.fingerprint.Length - 1] & 0xff);

            // keyStrength stays 0 when the key is none of these three classes.
            if (key is RsaPublicBcpgKey)
            {
                RsaPublicBcpgKey rK = (RsaPublicBcpgKey)key;
                this.keyStrength = rK.method_1().method_7();
            }
            else if (key is DsaPublicBcpgKey)
            {
                DsaPublicBcpgKey dsK = (DsaPublicBcpgKey)key;
                this.keyStrength = dsK.method_1().method_7();
            }
            else if (key is ElGamalPublicBcpgKey)
            {
                ElGamalPublicBcpgKey elK = (ElGamalPublicBcpgKey)key;
                this.keyStrength = elK.method_0().method_7();
            }
        }
    }

    /* Fingerprint calculation.
     *
     for  V3 keys:
         MD5(n || e)
         key id is low 64 bits of n
     For V4 keys:
         sha-1(0x99 || public key packet len (2 bytes) || public key packet).
         key id is  low 64 bits of fingerprint
     */
}

/*
 * Gives read access to an X.509 object's extensions: the OID sets split into critical and
 * non-critical, and the raw octet value of one extension, looked up by string or by
 * DerObjectIdentifier.
 */
using System;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
    public interface IX509Extension
	{
		ISet GetCriticalExtensionOids();
		ISet GetNonCriticalExtensionOids();

        [Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);
        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
	}
}

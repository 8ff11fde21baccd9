namespace DradaLor.CertificateExpiration
{
	/// <summary>
	/// Сертификат токена с истекающим сроком и его отпечаток (SHA-1 от DER)
	/// </summary>
	class ExpiringCertificate : ExpireCert
	{
		public ExpiringCertificate(string tokenSerialNumber, string name, string issuer, int remainingDays, byte[] thumbprint)
			: base(tokenSerialNumber, name, issuer, 0, remainingDays, issuer, ExpireCertType.Certificate)
		{
			Thumbprint = thumbprint;
		}

		public byte[] Thumbprint { get; }
	}
}

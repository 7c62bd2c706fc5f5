/*
 * Checks a metered public/private key pair against a remote subscription service for the "Aspose"
 * product, then reports usage and reads the credit balance with the stored keys. Activate stores
 * the keys and sets state to 256 only when the first subscription's status matches; GetLicenseType
 * reads that state from the shared static Instance. GetCreditBalance and ReportUsage need a
 * successful Activate first, because both reuse the stored keys. ReportUsage replaces Instance
 * with a fresh object when the subscription no longer matches, so GetLicenseType returns FALSE
 * again.
 */
using System;

[ImplementationNote]
internal sealed class MeteredLicense {
	private string publicKey;
	private string privateKey;
	/// <summary>
	/// This starts at 4096 until a successful Activate sets it to 256, the only value
	/// GetLicenseType treats as licensed.
	/// </summary>
	private int state = 4096;
	private ApiEnvironment environment = ApiEnvironment.class3790_3;
	private string clientId = "YOUR_CLIENT_ID";
	private string clientSecret = "YOUR_CLIENT_SECRET";
	public MeteredLicense() {
		this.environment = ApiEnvironment.class3790_3;
		this.clientId = "YOUR_CLIENT_ID";
		this.clientSecret = "YOUR_CLIENT_SECRET";
	}
	/// <summary>
	/// Activate and ReportUsage both reassign this field, so a reference obtained earlier from
	/// GetInstance can stop being the shared instance.
	/// </summary>
	internal static MeteredLicense Instance = new MeteredLicense();
	public static MeteredLicense GetInstance() {
		return MeteredLicense.Instance;
	}
	internal bool Activate(string publicKey, string privateKey) {
		bool result;
		try {
			// Null or empty keys fail without any network call, and any exception from the client
			// below also becomes false.
			if (publicKey != null && privateKey != null && publicKey.Length != 0 && privateKey.Length != 0) {
				bool flag = false;
				LicensingClient subscriptionApiClient = new LicensingClient(this.environment, this.clientId, this.clientSecret);
				SubscriptionList subscriptions;
				subscriptions = subscriptionApiClient.method_8().method_0("Aspose", null, default(int?), default(int?), publicKey, privateKey);
				flag = this.IsSubscriptionActive(subscriptions);
				if (flag) {
					this.publicKey = publicKey;
					this.privateKey = privateKey;
					this.state = 256;
					// Publishes this object as the shared instance, so GetLicenseType sees state
					// 256.
					MeteredLicense.Instance = this;
				}
				result = flag;
			}
			else {
				result = false;
			}
		}
		catch (Exception) {
			result = false;
		}
		return result;
	}
	private bool IsSubscriptionActive(SubscriptionList subscriptions) {
		bool result = false;
		if (subscriptions != null && subscriptions.Count > 0) {
			string text;
			// Only the status of the first subscription in the list is examined.
			text = subscriptions[0].method_11();
			if (text != null) {
				text = text.ToLower();
				// This is a lowercase substring match: for example, "Trialing" becomes "trialing"
				// and passes. A null status or an empty list gives false.
				if (text.IndexOf("active") != -1 || text.IndexOf("trialing") != -1 || text.IndexOf("billnotpaidontimeretrying") != -1) {
					result = true;
				}
			}
		}
		return result;
	}
	internal static LicenseType GetLicenseType() {
		return (MeteredLicense.Instance == null || MeteredLicense.Instance.state != 256) ? LicenseType.FALSE : LicenseType.TRUE;
	}
	internal decimal GetCreditBalance() {
		decimal result;
		// Both keys must have been stored by a successful Activate; otherwise it throws.
		if (this.publicKey != null && this.privateKey != null) {
			decimal d;
			d = default(decimal);
			try {
				LicensingClient subscriptionApiClient;
				subscriptionApiClient = new LicensingClient(this.environment, this.clientId, this.clientSecret);
				SubscriptionList subscriptions;
				subscriptions = subscriptionApiClient.method_8().method_0("Aspose", null, default(int?), default(int?), this.publicKey, this.privateKey);
				if (subscriptions != null && subscriptions.Count > 0) {
					Subscription id;
					id = subscriptions[0];
					UsageRecordList records;
					records = subscriptionApiClient.method_8().method_4(id.method_9());
					// Returns the amount of the first usage record, or 0 when the subscription has
					// no records. Exceptions from the client propagate to the caller.
					if (records != null && records.Count > 0) {
						d = records[0].GetAmount();
					}
				}
				else {
					throw new InvalidOperationException("There is no subscription.");
				}
			}
			catch (Exception ex) {
				throw ex;
			}
			result = d;
		}
		else {
			throw new InvalidOperationException("You should set metered key firstly.");
		}
		return result;
	}
	internal void ReportUsage() {
		if (this.publicKey != null && this.privateKey != null) {
			try {
				LicensingClient subscriptionApiClient;
				subscriptionApiClient = new LicensingClient(this.environment, this.clientId, this.clientSecret);
				SubscriptionList subscriptions;
				subscriptions = subscriptionApiClient.method_8().method_0("Aspose", null, default(int?), default(int?), this.publicKey, this.privateKey);
				// When the status no longer matches, the shared instance is replaced by a new,
				// unactivated object, so later license checks return FALSE.
				if (!this.IsSubscriptionActive(subscriptions)) {
					MeteredLicense.Instance = new MeteredLicense();
				}
				else {
					// Each step of the nested chain is null-checked before the first element is
					// read, so a partially empty subscription skips reporting rather than
					// throwing.
					if (subscriptions != null && subscriptions.Count > 0 && subscriptions[0].method_5() != null && subscriptions[0].method_5().method_5() != null && subscriptions[0].method_5().method_5().Count > 0 && subscriptions[0].method_5().method_5()[0].method_4() != null) {
						LineItemList lineItems;
						lineItems = new LineItemList();
						foreach (LineItem current in subscriptions[0].method_5().method_5()[0].method_4()) {
							// Only line items whose method_2 value equals exactly "Processed
							// Quantity" receive usage records.
							if (current.method_2().Equals("Processed Quantity")) {
								lineItems.Add(current);
							}
						}
						if (lineItems != null && lineItems.Count > 0) {
							decimal meteredBalance;
							meteredBalance = UsageCounter.smethod_0().method_4();
							// Nothing is sent when the counter's balance is zero or negative.
							if (meteredBalance > new decimal(0)) {
								UsageRecordList records;
								records = new UsageRecordList();
								// Builds one record per matching line item, and each record
								// carries the full balance.
								foreach (LineItem current2 in lineItems) {
									DataRecord record;
									record = new DataRecord();
									record.SetSecondValue(current2.method_0());
									record.SetAmount(meteredBalance);
									record.SetFirstValue(subscriptions[0].method_9());
									record.SetIsActive(true);
									record.SetTitle("Test API");
									record.SetName("API Call");
									record.SetCode("calls");
									records.Add(record);
								}
								try {
									subscriptionApiClient.method_8().method_3(subscriptions[0].method_9(), records);
								}
								catch (Exception) {
									// If the upload fails, the balance is passed back to the
									// counter with false. Other failures in this method are
									// swallowed by the outer catch.
									UsageCounter.smethod_0().method_3(meteredBalance, false);
								}
							}
						}
					}
				}
			}
			catch (Exception) {
			}
		}
	}
}

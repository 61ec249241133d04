/*
 * Extracts the Base64 "Payload" entry from a receipt JSON string and keeps its UTF-8 decoded text
 * in _payLoad. A failure in the JSON decode, the cast, the key lookup or the Base64 step is
 * caught, and then only a log line is written.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System.Text;
using System;

public class ApplePurchasedData
{
    public string _payLoad;
    public ApplePurchasedData(string receipt)
    {
        // Set first so _payLoad stays empty if any step below throws.
        _payLoad = string.Empty;
        try
        {
            Dictionary<string, object> apple = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            string _payLoad_Base64 = (string)apple["Payload"];
            byte[] payLoadByte = Convert.FromBase64String(_payLoad_Base64);  // convert payload
            // This local shadows the field, so the field is written only by the explicit
            // this._payLoad assignment that follows.
            string _payLoad = Encoding.UTF8.GetString(payLoadByte);
            this._payLoad = _payLoad;
            Debug.Log("@@@@ data : " + _payLoad);
        }
        catch
        {
            Debug.Log(" @@@@@ parsing error in ios ");
        }
    }
}

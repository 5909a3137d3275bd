/*
 * Sends JSON requests with UnityWebRequest and hands the results to callbacks or to an awaiting
 * caller. Every Call overload fills in an empty body or null callbacks and ends in the static
 * Send, with the endpoint added to Constants.URL_BASE. CallKibana does the same against
 * Constants.HOST_PRO_LOGGER. Each request object sends once and then exposes its code, text and
 * bytes through the properties at the end.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using EduGame;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// REST client of the main API (Constants.URL_BASE), shaped as ApiMasterRequest; callbacks run on the calling (main) thread.
/// </summary>
public class APIRequest
{
	/// <summary>
	/// One request per instance, built in full by the constructor before it is sent.
	/// </summary>
	protected UnityWebRequest _request;

	private APIRequest(string baseUrl, string method, string endPoint, string postData)
	{
		// The URL is plain concatenation of base and endpoint, so the endpoint must carry its own
		// leading slash if one is needed.
		_request = new UnityWebRequest(baseUrl + endPoint, method);
		Debug.Log(string.Format("API {0} {1} --- send data {2}", method, endPoint, postData));
		// An empty or null body attaches no upload handler, so the request carries no body.
		if (!string.IsNullOrEmpty(postData))
		{
			_request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData));
		}
		_request.downloadHandler = new DownloadHandlerBuffer();
		_request.SetRequestHeader("Accept", "application/json");
		_request.SetRequestHeader("Content-Type", "application/json; charset=UTF-8");
		// The token is read when the request is built, so each request uses whatever token is
		// current at that moment.
		_request.SetRequestHeader("Authorization", "Bearer " + Config.Instance.AccessToken);
	}

	public static void Call(string url, string method, Action<string> onSuccess)
	{
		Call(url, method, "", onSuccess, null, null);
	}

	public static void Call(string url, string method, string body, Action<string> onSuccess)
	{
		Call(url, method, body, onSuccess, null, null);
	}

	public static void Call(string url, string method, string body, Action<string> onSuccess, Action<byte[]> onResponseData)
	{
		Call(url, method, body, onSuccess, onResponseData, null);
	}

	public static void Call(string url, string method, Action<string> onSuccess, Action<byte[]> onResponseData, Action<string> onFail)
	{
		Call(url, method, "", onSuccess, onResponseData, onFail);
	}

	// param is appended to url as it is
	public static void Call(string url, string param, string method, string body, Action<string> onSuccess)
	{
		Call(url + param, method, body, onSuccess, null, null);
	}

	public static void Call(string url, string param, string method, string body, Action<string> onSuccess, Action<byte[]> onResponseData)
	{
		Call(url + param, method, body, onSuccess, onResponseData, null);
	}

	public static void Call(string url, string method, string body, Action<string> onSuccess, Action<byte[]> onResponseData, Action<string> onFail)
	{
		Send(Constants.URL_BASE, method, url, body, onSuccess, onResponseData, onFail);
	}

	public static void CallKibana(string url, string param, string method, string body, Action<string> onSuccess)
	{
		// This request has no onFail, so failures here are only logged.
		Send(Constants.HOST_PRO_LOGGER, method, url + param, body, onSuccess, null, null);
	}

	public static async Task<APIRequest> CallAsync(string method, string url, string body)
	{
		// Unlike Call, the argument order here is method, url, body. The caller reads ResponseCode
		// and Response from the returned object.
		return await new APIRequest(Constants.URL_BASE, method, url, body).Send();
	}

	// HTTP 200 hands the raw bytes, then the text, to the callbacks; any other result goes to onFail with the
	// envelope's message (a localisation key, as the register form reads it), or the text when there is none.
	private static async void Send(string baseUrl, string method, string url, string body,
		Action<string> onSuccess, Action<byte[]> onResponseData, Action<string> onFail)
	{
		var res = await new APIRequest(baseUrl, method, url, body).Send();
		Debug.Log(string.Format("API {0} --- receive {1}: {2}", url, res.ResponseCode, res.Response));
		// Only an exact match with SUCCESS_CODE counts; any other code, including other success
		// codes, goes to onFail.
		if (res.ResponseCode == Constants.SUCCESS_CODE)
		{
			onResponseData?.Invoke(res.ResponseData);
			onSuccess?.Invoke(res.Response);
		}
		else
		{
			Debug.LogError("CALL API " + url + " FAIL " + res.ResponseCode);
			onFail?.Invoke(FailMessage(res.Response));
		}
	}

	private static string FailMessage(string text)
	{
		try
		{
			// A body {"message":"x"} gives "x"; an empty body deserializes to null and falls back
			// to the raw text.
			return JsonConvert.DeserializeObject<EduGame.APIDataType.MessageDetails>(text)?.message ?? text;
		}
		catch (JsonException)
		{
			return text;
		}
	}

	private async Task<APIRequest> Send()
	{
		// The operation is polled every 10 ms rather than awaited directly, so the continuation
		// runs on the main thread's synchronisation context.
		_request.SendWebRequest();
		while (!_request.isDone)
		{
			await Task.Delay(10);
		}
		return this;
	}

	public string Response
	{
		// Only meaningful after Send has completed.
		get { return _request.downloadHandler.text; }
	}

	public byte[] ResponseData
	{
		get { return _request.downloadHandler.data; }
	}

	public long ResponseCode
	{
		get { return _request.responseCode; }
	}
}

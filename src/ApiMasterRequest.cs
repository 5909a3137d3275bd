/*
 * Wraps a UnityWebRequest that sends JSON to the master API with a bearer token read from Config,
 * then exposes the response text, bytes and status code. The constructor builds the request, and
 * Send starts it, polls until it finishes and optionally hands itself to a callback. Call runs
 * callbacks only when the status equals the success code, while CallAsync returns the finished
 * request for the caller to check.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;
using EduGame;
using Newtonsoft.Json;

public class ApiMasterRequest
{
	protected string _url = Constants.URL_API_MASTER;
	protected UnityWebRequest _request;

	// ham thuc hien goi api 
	public ApiMasterRequest(string method, string endPoint, string postData = "")
	{
		// endPoint is appended directly to the base URL, with no separator added.
		_request = new UnityWebRequest(_url + endPoint, method);
		Debug.Log(string.Format("API MASTER {0} --- send data {1}", endPoint, postData));
		// An empty postData attaches no upload handler, so no body is sent.
		if (!string.IsNullOrEmpty(postData))
		{
			var bodyRaw = Encoding.UTF8.GetBytes(postData);
			_request.uploadHandler = new UploadHandlerRaw(bodyRaw);
		}
		_request.downloadHandler = new DownloadHandlerBuffer();
		_request.SetRequestHeader("Accept", "application/json");
		_request.SetRequestHeader("Content-Type", "application/json; charset=UTF-8");
		// The token is read once, here, so a later change does not affect this request.
		var accessToken = Config.Instance.AccessToken;
		_request.SetRequestHeader("Authorization", "Bearer " + accessToken );
	}

	public static void Call(string method, string endPoint, string postData = "", Action<string> onSuccess = null, Action<byte[]> onResponseData = null)
	{
		new ApiMasterRequest(method, endPoint, postData).Send((ApiMasterRequest res) =>
		{
			Debug.Log(string.Format("API MASTER {0} --- receive data: {1}", endPoint, JsonConvert.SerializeObject(res)).Replace("\\", ""));
			// On success the byte callback runs before the text callback; otherwise neither runs.
			if (res.ResponseCode == Constants.SUCCESS_CODE)
			{
				onResponseData?.Invoke(res.ResponseData);
				onSuccess?.Invoke(res.Response);
			}
			else
			{
				Debug.LogError("CALL API " + endPoint + " FAIL");
			}
		});
	}

	// call bằng cách sử dụng await
	public static async Task<ApiMasterRequest> CallAsync(string method, string endPoint, string postData = "")
	{
		return await new ApiMasterRequest(method, endPoint, postData).Send();
	}

	// trả lại kết quả khi nhận xong
	public async Task<ApiMasterRequest> Send(Action<ApiMasterRequest> onDone = null)
	{
		_request.SendWebRequest();
		// Completion is detected by polling every 10 ms.
		while (!_request.isDone)
		{
			await Task.Delay(10);
		}

		if (onDone != null)
		{
			OnRequestComplete(onDone);
		}

		return this;
	}


	// hàm thực hiện khi nhận xong response
	private void OnRequestComplete(Action<ApiMasterRequest> action)
	{
		action.Invoke(this);
	}

	public string Response
	{
		get
		{
			return _request.downloadHandler.text;
		}
	}

	public byte[] ResponseData
	{
		get
		{
			return _request.downloadHandler.data;
		}
	}

	public long ResponseCode
	{
		get
		{
			return _request.responseCode;
		}
	}

}

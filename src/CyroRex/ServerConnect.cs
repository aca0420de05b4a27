using System;
using System.Collections;
using UnityEngine;

namespace CyroRex
{
	public class ServerConnect : MonoBehaviour 
	{
		private static readonly string URL = "http://upload.example/FileUpload.php";

		private static string settingsData;
		private static string settingsDataTrailer;
		private static ServerConnect instance;

		void Awake()
		{
			// Each new instance replaces the static reference; SaveOnServer and UploadData use it
			// without a check.
			instance = this;
		}

		public static void SaveOnServer(string data, string fileName)
		{
			instance.StartCoroutine(UploadDataToWWW(data, fileName));
		}

		static IEnumerator UploadDataToWWW(string data, string fileName)
		{
			WWWForm form = new WWWForm();
			
			Debug.LogWarning (System.DateTime.Now.TimeOfDay.ToString () + fileName);	
			
			// The current time of day is put in front of the name.
			form.AddField("fileName", System.DateTime.Now.TimeOfDay.ToString () + fileName);
			
			form.AddField("data", data);

			WWW download = new WWW(URL, form);

			yield return download;
			if(download.error != null)
			{
				print("Error submitting XML: " + download.error);
			}
			else
			{
				print ("data was successfully posted!" +
				       download.text);
			}
		}
		
		public static event Action<string> DataUploaded;

		private static void OnDataUploaded(string download)
		{
			if (DataUploaded != null)
				DataUploaded(download);
		}
		
		public static event Action<string> FailedWhenConnectingWithServer;

		private static void OnConnectionFailed(string download)
		{
			if (FailedWhenConnectingWithServer != null)
				FailedWhenConnectingWithServer(download);
		}
		
		/// <summary>
		/// Errors go to FailedWhenConnectingWithServer and the response text to DataUploaded.
		/// </summary>
		public static void UploadData(WWWForm _form, string _url)
		{
			instance.StartCoroutine(UploadDataCoroutine(_form, _url));
		}

		private static IEnumerator UploadDataCoroutine(WWWForm _form, string _url)
		{
			WWW request = new WWW(_url, _form);
			yield return request;
			if(request.error != null)
			{
				Debug.Log("Error submitting XML: " + request.error);
				
				OnConnectionFailed(request.error);
			}
			else
			{
				Debug.Log ("data was successfully posted! " +
				           request.text);
				
				OnDataUploaded(request.text);
			}
		}
		
		public static void UploadFile(string filePath, string fileName, string fileExtension, string _mimeType)
		{
			// Does nothing when no instance has woken yet.
			if(instance != null)
			{
				instance.StartCoroutine(SendFile(filePath, fileName, fileExtension, _mimeType));
			}
		}
		
		private static IEnumerator SendFile(string filePath, string fileName, string fileExtension, string _mimeType)
		{
			filePath = filePath.Replace("\\", "/"); // fix for windows path
			
			// The name and extension are appended straight to filePath, so filePath must end with
			// a separator.
			WWW localFile = new WWW("file://" + filePath + fileName + fileExtension);
			
			yield return localFile;
			
			if (localFile.error != null)
			{
				OnConnectionFailed(localFile.error);
				// A failed local read stops before any upload.
				yield break;
			}
			
			Debug.LogWarning(filePath + fileName + fileExtension);
			
			WWWForm postForm = new WWWForm();
			
			postForm.AddField("action", "level upload");
			
			// The uploaded name is the current date and time, an underscore, then the file name
			// and extension.
			postForm.AddBinaryData("file", localFile.bytes, DateTime.Now.ToString() + "_" + fileName + fileExtension, _mimeType);
			
			WWW upload = new WWW(URL, postForm);
			
			yield return upload;
			
			if (upload.error == null) 
			{
				Debug.Log(upload.text);
				
				OnDataUploaded(upload.text);
			}
			else
			{
				Debug.Log("Error during upload: " + upload.error);
				
				OnConnectionFailed(upload.error);
			}
		}
	}
}

// Stand-in for the ReplayKit (screen recording) bridge: this machine has no screen recorder, so nothing records.
using System;
using UnityEngine;

/// <summary>
/// Reports no recorder and no recording; start, stop and preview calls only log, so no callback is
/// ever invoked.
/// </summary>
public class ReplayKitBridge
{
	static ReplayKitBridge s_instance;

	public bool isEnableButton;
	public Action onStartRecordingCallback;
	public Action onStopRecordingCallback;
	public Action onFinishPreviewCallback;
	public Action onStopRecordingWithErrorCallback;

	public static ReplayKitBridge I
	{
		get {
			if (s_instance == null) {
				s_instance = new ReplayKitBridge();
			}
			return s_instance;
		}
	}

	public static bool IsScreenRecorderAvailable
	{
		get { return false; }
	}

	public static bool IsRecording
	{
		get { return false; }
	}

	public static void StartRecording()
	{
		Debug.Log("[ReplayKitBridge] StartRecording: no screen recorder");
	}

	public static void StopRecording()
	{
		Debug.Log("[ReplayKitBridge] StopRecording");
	}

	public static void PresentPreviewView()
	{
		Debug.Log("[ReplayKitBridge] PresentPreviewView");
	}

	public static void DismissPreviewView()
	{
		Debug.Log("[ReplayKitBridge] DismissPreviewView");
	}
}

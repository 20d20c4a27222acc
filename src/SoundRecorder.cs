/*
 * Records from the default microphone into a looping clip, saves it as a WAV through SavWav, and
 * hands the saved path to FileManage for display. Record toggles between starting and stopping.
 * Update times a recording by adding frame time to clipLength. During playback, Update stops the
 * AudioSource once playedTime reaches that length and sends FinishPlayback upward. OnRecord is
 * sent upward before every play or record.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class SoundRecorder : MonoBehaviour {
	public string recordName = "Record";
	
	private string recordPath = string.Empty;
	
	/// <summary>
	/// Length in seconds of the looping microphone buffer; the recording timeout fires at maxRange
	/// minus 2.
	/// </summary>
	private int maxRange = 12;
	private bool micConnected;
	private int minFreq;
	private int maxFreq;
	
	public AudioSource recorder;
	public GameObject fileManage;
	public GameObject btnRecord;
	
	public Sprite startRecord;
	public Sprite stopRecord;
	
	public string SoundRecordPath = null;
	public int recid;
	private bool isRecording = false;
	/// <summary>
	/// Measured recording length. -1 means no clip, and playback starts only when it is above 0.
	/// </summary>
	public float clipLength = 0;
	private float playedTime = 0;
	private bool isPlaying = false;
	
	private float defaultClipLength;
	
	void Start() {
		//see if no any mic device, rec button will be disabled			
		if(Microphone.devices.Length <= 0) {
			btnRecord.GetComponent<Collider>().enabled = false;
			btnRecord.GetComponent<UI2DSprite>().alpha = 0.3f;
		}
		else{
			micConnected = true;
			
			// A device reporting 0 and 0 supports any rate, so 44100 is used, and higher maxima
			// are capped to 44100. Example: a 8000 to 48000 device records at 44100.
			Microphone.GetDeviceCaps(null, out minFreq, out maxFreq);
			
			if (minFreq == 0 && maxFreq == 0)
			{
				maxFreq = 44100;
			}
			
			if (maxFreq >= 44100)
			{
				maxFreq = 44100;
			}
			else if(minFreq >= 18000)
			{
				minFreq = 18000;
			}
		}
	}

	void Update (){
		//see if no any mic device, rec button will be disabled			
		if(Microphone.devices.Length <= 0) {
			btnRecord.GetComponent<Collider>().enabled = false;
			btnRecord.GetComponent<UI2DSprite>().alpha = 0.3f;
		}

		if(isRecording)
		{
			clipLength += Time.deltaTime;
		}
		
		if(isPlaying){
			playedTime += Time.deltaTime;
			// Playback stops on elapsed time rather than clip end, because the clip is the whole
			// looping buffer and only clipLength of it was recorded.
			if(playedTime >= clipLength){
				recorder.Stop();
				isPlaying = false;
				playedTime = 0;
				SendMessageUpwards("FinishPlayback", SendMessageOptions.DontRequireReceiver);
			} 
		}
	}
	
	// record name + file number + id
	public void SetRecordName(int pref , int id){
		recid = id;
		// The name grows on every call. From Record, pref 2 and id 15 give Record215, and a second
		// call would append again.
		recordName = recordName + pref.ToString() + id.ToString(); 
		recordPath = Application.persistentDataPath + Path.DirectorySeparatorChar + recordName + ".wav";
	}
	
	public void AssignAudioClip(AudioClip sound, float length){
		if(sound != null)
		{
			recorder.clip = sound;
			// A length of -1 asks for the clip's own length, and a null clip sets -1 so nothing
			// plays.
			if(length != -1){
				clipLength = length;
			}
			else{
				clipLength = sound.length;
			}
		}
		else{
			clipLength = -1;
			recorder.clip = null;
		}
	}

	public void PlayRecordSound()
	{
		//Stop all record sound
		SendMessageUpwards("OnRecord", this, SendMessageOptions.DontRequireReceiver);
		recorder.Stop ();
		
		if(clipLength > 0)
		{
			playedTime = 0;
			isPlaying = true;
			recorder.Play ();
		}
	}
	
	public void Record(){
		//Stop all record sound
		SendMessageUpwards("OnRecord", this, SendMessageOptions.DontRequireReceiver);
		
		isRecording = !isRecording;

		print(isRecording);

		if(isRecording){
			// start recording-
			clipLength = 0;
			
			// Without a microphone the previous clip is kept.
			if(micConnected){
				recorder.clip = Microphone.Start(null, true, maxRange, maxFreq);
			}
			
			//change UI
			startRecord = btnRecord.GetComponent<UI2DSprite>().sprite2D;
			btnRecord.GetComponent<UI2DSprite>().sprite2D = stopRecord;
			//prevent operation button when recording
			btnRecord.transform.parent.transform.Find("Select").GetComponent<Collider>().enabled = false;
			btnRecord.transform.parent.transform.Find("Delete").GetComponent<Collider>().enabled = false;
			//disable parent
			btnRecord.transform.parent.parent.transform.Find("Default").GetComponent<Collider>().enabled = false;

			//timout
			Invoke("TimeOutRec",maxRange-2);
		}
		else{
			// finish recording and save to file
			Microphone.End(null);
			
			//UI component last file in Filemanager
			CancelInvoke("TimeOutRec");
			
			// Saved with the measured clipLength, shown through FileManage, then reassigned for
			// playback.
			SoundRecordPath = SavWav.Save(recordName, recorder.clip, clipLength);

			//call FileMange.cs to load in UI
			fileManage.GetComponent<FileManage>().OpenFileSound(SoundRecordPath);
			
			//update current clip
			AssignAudioClip(recorder.clip, clipLength);
						
			//change UI
			btnRecord.GetComponent<UI2DSprite>().sprite2D = startRecord;
			//allow operation button again after recording
			btnRecord.transform.parent.transform.Find("Select").GetComponent<Collider>().enabled = true;
			btnRecord.transform.parent.transform.Find("Delete").GetComponent<Collider>().enabled = true;
			//enable parent
			btnRecord.transform.parent.parent.transform.Find("Default").GetComponent<Collider>().enabled = true;

		}
	}
	
	public void TimeOutRec(){
		Record ();
	}
	
	private IEnumerator LoadRecordAudio(string rpath){
		WWW rec = new WWW(@"file:///" + rpath );
		
		while( ! rec.isDone ){
			yield return null;
		}
		
		AudioClip loadedClip = rec.GetAudioClip(false, true, AudioType.WAV);
		
		AssignAudioClip(loadedClip, defaultClipLength);
		
	}
	
	public void DeleteSelf(){
		//inform MedieFile.cs to kill itself.
		SendMessageUpwards("OnChildDestroy", SendMessageOptions.DontRequireReceiver);
		// recordPath stays empty until SetRecordName runs, and File.Exists is false for it, so no
		// file is deleted.
		if(File.Exists(recordPath)){
			File.Delete(recordPath);
		}
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// One AudioSource for each AudioType and one for the engine. There are no clips: the sources are
/// blank placeholders.
/// </summary>
public class AudioController : MonoInstance<AudioController>
{
	public float toppitch=1.5f;
	
	public AudioSource[] sources;
	
	public AudioSource engine;
	
	protected override void Awake()
	{
		base.Awake();
		sources=new AudioSource[5];
		for(int i=0;i<sources.Length;i++)
		{
			sources[i]=gameObject.AddComponent<AudioSource>();
		}
		engine=gameObject.AddComponent<AudioSource>();
	}
	
	public void play(AudioType type)
	{
		sources[(int)type].Play();
	}
	
	public void stop(AudioType type)
	{
		sources[(int)type].Stop();
	}
	
	public void setpitch_acc()
	{
		engine.pitch=Mathf.Lerp(engine.pitch,toppitch,Time.deltaTime);
	}
	
	public void setpitch_dec()
	{
		engine.pitch=Mathf.Lerp(engine.pitch,1,Time.deltaTime);
	}
}

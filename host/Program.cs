// The start: does the engine's part and no more. It builds the player rig as the scene would,
// runs frames, and takes typed commands for the player's input and the game's calls.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sets up a headless player rig and drives it from typed commands, one frame at a time.
/// </summary>
public static class Program
{
	static Transform child(Transform parent,string name,float x,float y,float z)
	{
		Transform tra=new GameObject(name).transform;
		tra.parent=parent;
		tra.localPosition=new Vector3(x,y,z);
		return tra;
	}
	
	/// <summary>
	/// AddComponent runs the component's Awake before returning, so any static instance it sets is
	/// ready at once.
	/// </summary>
	static T add<T>(string name) where T:Component,new()
	{
		return new GameObject(name).AddComponent<T>();
	}
	
	/// <summary>
	/// Unloads the last scene, builds the player rig, then runs Start and init_plane as the game does.
	/// </summary>
	public static plane_smothfollow build()
	{
		// Ends the last scene: each object gets OnDestroy, then the list is emptied so frames
		// reach only the new rig.
		foreach(GameObject old in GameObject.scene.ToArray())
		{
			old.SendMessage("OnDestroy");
		}
		GameObject.scene.Clear();
		// Frames last 1/60 s; at speed 100 the plane moves about 1.67 units per frame.
		Time.deltaTime=1/60f;
		
		GameObject mover=new GameObject("PlaneMoveController");
		// Set before PlaneMoveController is added, since its Awake records this point as where
		// reset_pos returns.
		mover.transform.position=new Vector3(0,600,0);
		Transform bodypoint=child(mover.transform,"bodypoint",0,0,0);
		mover.AddComponent<PlaneMoveController>().bodypoint=bodypoint;
		PlaneMoveController.instance.speed=100;
		
		GameObject playerobj=new GameObject("player");
		playerobj.transform.position=mover.transform.position;
		plane_smothfollow player=playerobj.AddComponent<plane_smothfollow>();
		player.PlayerHealth=playerobj.AddComponent<HealthController>();
		player.plane_body=child(playerobj.transform,"plane_body",0,0,0);
		// Each name must be a public Transform field of plane_smothfollow, or GetField gives null
		// and build fails; left names sit at x -2, right names at 2, and the rest at 0.
		foreach(string name in new[]{"leftblank","rightblank","leftempennage","rightempennage","left_fire","right_fire","left_missile","right_missile","left_jet","right_jet","youdaodan_point","effectpoint"})
		{
			float x=name.StartsWith("left")?-2:name.StartsWith("right")?2:0;
			typeof(plane_smothfollow).GetField(name).SetValue(player,child(player.plane_body,name,x,0,0));
		}
		player.speedsmoke=child(player.plane_body,"speedsmoke",0,0,-8).gameObject;
		// CamMove is added after this offset is set, so its Awake records 5 up, 20 back as the
		// pose reset returns to.
		Transform cam=child(playerobj.transform,"mainCam",0,5,-20);
		player.mainCam=cam.gameObject.AddComponent<Camera>();
		player.cam_move=cam.gameObject.AddComponent<CamMove>();
		player.nearCam=child(cam,"nearCam",0,0,0).gameObject.AddComponent<Camera>();
		player.posDamping=5;
		player.rotationDamping=3;
		player.empennage_angle=20;
		player.flank_angle=25;
		player.machinespeed=800;
		player.guidemissilespeed=300;
		player.fightdistance=2000;
		
		// Each manager's Awake sets its static instance; the pools build their hidden objects
		// there: 60 bullets, 10 of each missile kind, 3 of each effect.
		add<AIPool>("AIPool");
		minimapcontroller minimap=add<minimapcontroller>("minimap");
		minimap.playermark=child(minimap.transform,"playermark",0,0,0);
		UIController ui=add<UIController>("UI");
		ui.weaponUIcon=child(ui.transform,"weaponicon",0,0,0).gameObject.AddComponent<weaponicon>();
		ui.shakeui=child(ui.transform,"shakeui",0,0,0).gameObject.AddComponent<uishake>();
		ui.hpbar=child(ui.transform,"hpbar",0,0,0);
		ui.playeraim=child(ui.transform,"playeraim",0,0,0);
		ui.aimwarning=child(ui.transform,"aimwarning",0,0,0).gameObject;
		ui.aimwarning.SetActiveRecursively(false);
		GameUIController gameui=add<GameUIController>("GameUI");
		gameui.reliveui=child(gameui.transform,"reliveui",0,0,0).gameObject;
		gameui.reliveui.SetActiveRecursively(false);
		add<EffectPool>("EffectPool");
		add<bulletpool>("bulletpool");
		add<missilepool>("missilepool");
		add<AudioController>("AudioController");
		
		// Start is sent only to the player's object, after every manager above has run Awake.
		playerobj.SendMessage("Start");
		player.set_speedeffect(new GameObject("speedeffect"));
		player.init_plane();
		return player;
	}
	
	/// <summary>
	/// Runs frames of 1/60 s, Update then LateUpdate on every active object, while holding the keys
	/// (J, Z), the player's bool flags, stick=x,y, tilt=x,y, Vertical=v, Horizontal=h and ground;
	/// all are released after. Holding Vertical or Horizontal also calls the keyboard variants.
	/// </summary>
	public static void run(plane_smothfollow player,int frames,params string[] held)
	{
		bool keyboard=false;
		// The finally block releases every held input even when a frame throws, so nothing stays
		// held into the next run.
		try
		{
			foreach(string hold in held)
			{
				string[] pair=hold.Split('=');
				switch(pair[0])
				{
					case "stick":
						Joystick.joystickAxis=axis(pair[1]);
						break;
					case "tilt":
						Joystick.gravityAxis=axis(pair[1]);
						break;
					case "Vertical":
					case "Horizontal":
						Input.axes[pair[0]]=number(pair[1]);
						keyboard=true;
						break;
					case "ground":
						groundtrigger.triggered=true;
						break;
					default:
						// Key names are tried first; any other word must name a public field of
						// plane_smothfollow, which is set to true, else the run fails with
						// 'unknown input' before any frame.
						if(Enum.TryParse(hold,out KeyCode key))
						{
							Input.keys.Add(key);
						}
						else
						{
							(typeof(plane_smothfollow).GetField(hold)??throw new ArgumentException("unknown input "+hold)).SetValue(player,true);
						}
						break;
				}
			}
			for(int i=0;i<frames;i++)
			{
				foreach(string message in new[]{"Update","LateUpdate"})
				{
					// A snapshot: objects made during a pass get messages from the next pass on,
					// and active is read as each object is reached, so one hidden mid-pass is
					// skipped.
					foreach(GameObject obj in GameObject.scene.ToArray())
					{
						if(obj.active)
						{
							obj.SendMessage(message);
						}
					}
				}
				if(keyboard)
				{
					player.rotate_empennage();
					player.rotate_flank();
				}
			}
		}
		finally
		{
			// Only entries that are exactly a field name were set true, so only those go back to
			// false; keys and axes are cleared below.
			foreach(string hold in held.Where(hold=>typeof(plane_smothfollow).GetField(hold)!=null))
			{
				typeof(plane_smothfollow).GetField(hold).SetValue(player,false);
			}
			Input.keys.Clear();
			Input.axes.Clear();
			Joystick.joystickAxis=Joystick.gravityAxis=new Vector2(0,0);
			groundtrigger.triggered=false;
		}
	}
	
	static float number(string text)
	{
		return float.Parse(text,CultureInfo.InvariantCulture);
	}
	
	static Vector2 axis(string text)
	{
		// Needs at least two comma-separated numbers: '1,-0.5' gives (1, -0.5); extras are ignored
		// and fewer throw.
		float[] v=text.Split(',').Select(number).ToArray();
		return new Vector2(v[0],v[1]);
	}
	
	//命令参数：数字，true/false，枚举名，x,y,z，导弹是missilepool里的序号，GameObject是新物体的名字
	static object argument(Type type,string text)
	{
		// Vector3 is checked before ChangeType, which cannot read 'x,y,z'; a missile index reads
		// missilepool.missiles only, never missiles_duo.
		if(type==typeof(Vector3))
		{
			float[] v=text.Split(',').Select(number).ToArray();
			return new Vector3(v[0],v[1],v[2]);
		}
		if(type.IsEnum)
		{
			return Enum.Parse(type,text);
		}
		if(type==typeof(missilemove))
		{
			return missilepool.instance.missiles[int.Parse(text)];
		}
		if(type==typeof(GameObject))
		{
			return new GameObject(text);
		}
		return Convert.ChangeType(text,type,CultureInfo.InvariantCulture);
	}
	
	static string show(object value)
	{
		// Value types, strings and engine objects print by ToString, e.g. a Vector3 as (0.0,
		// 600.0, 0.0); anything else lists its public fields recursively, as {killnum_plane=0
		// killnum_ship=0 killnum_build=0 diednum=0} for a fresh FightInfo.
		if(value==null||value is ValueType||value is string||value is UnityEngine.Object)
		{
			return ""+value;
		}
		return "{"+string.Join(" ",value.GetType().GetFields().Select(field=>field.Name+"="+show(field.GetValue(value))))+"}";
	}
	
	/// <summary>
	/// run N held..., speed V, enemy x y z, set GlobalInfField value, call method args..., show
	/// field.path of the player, destroy. Returns what a call or show gives, or null.
	/// </summary>
	public static string command(plane_smothfollow player,string line)
	{
		string[] words=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		string[] rest=words.Skip(1).ToArray();
		switch(words[0])
		{
			case "run":
				run(player,int.Parse(words[1]),words.Skip(2).ToArray());
				return null;
			case "speed":
				PlaneMoveController.instance.speed=number(words[1]);
				return null;
			case "enemy":
				AIController ai=add<AIController>("enemy");
				// 'enemy 100 600 500' becomes '100,600,500' for the Vector3 parser; joining ailist
				// lets AIPool weigh it as a target from the next Update.
				ai.transform.position=(Vector3)argument(typeof(Vector3),string.Join(",",rest));
				AIPool.instance.ailist.Add(ai);
				return null;
			case "set":
				// An unknown name leaves setting null and the next line throws; the text is parsed
				// for the field's type, so 'set gamemode single' goes through Enum.Parse.
				System.Reflection.FieldInfo setting=typeof(GlobalInf).GetField(words[1]);
				setting.SetValue(null,argument(setting.FieldType,words[2]));
				return null;
			case "call":
				// rest[0] is the method name, so 'call f 1 true' looks for f with two parameters;
				// the first public method matching name and count is used.
				System.Reflection.MethodInfo method=typeof(plane_smothfollow).GetMethods().FirstOrDefault(m=>m.Name==words[1]&&m.GetParameters().Length==rest.Length-1)
					??throw new ArgumentException("no method "+words[1]+" with "+(rest.Length-1)+" arguments");
				object[] args=method.GetParameters().Select((p,i)=>argument(p.ParameterType,rest[i+1])).ToArray();
				// Invoke wraps whatever the method throws, which is why Main prints the inner
				// exception's message.
				object result=method.Invoke(player,args);
				return method.ReturnType==typeof(void)?null:show(result);
			case "show":
				object value=player;
				// Each dotted step reads a public field, else a property: 'show
				// transform.position' reads Component.transform, then Transform.position; a name
				// that is neither throws.
				foreach(string name in words[1].Split('.'))
				{
					System.Reflection.FieldInfo field=value.GetType().GetField(name);
					value=field!=null?field.GetValue(value):value.GetType().GetProperty(name).GetValue(value);
				}
				return value is Array array?string.Join(" ",array.Cast<object>()):show(value);
			case "destroy":
				player.gameObject.SendMessage("OnDestroy");
				return "instance="+(plane_smothfollow.instance==null?"null":"set");
		}
		throw new ArgumentException("unknown command "+words[0]);
	}
	
	public static string status(plane_smothfollow player)
	{
		// One line after every command, counting active bullets and active missiles across both
		// missile lists, with the aim mark's position or 'off' when hidden.
		FightInfo info=player.fightinfo;
		return $"follow={player.transform.position} plane={PlaneMoveController.instance.transform.position} speed={PlaneMoveController.instance.speed} "
			+$"hp={player.PlayerHealth.CurrentHP}/{player.PlayerHealth.MaxHP} died={player.isdied} "
			+$"bullets={bulletpool.instance.bullets.Count(b=>b.gameObject.active)} missiles={missilepool.instance.missiles.Concat(missilepool.instance.missiles_duo).Count(m=>m.gameObject.active)} "
			+$"fov={player.mainCam.fieldOfView:F1} aim={(UIController.instance.playeraim.gameObject.active?UIController.instance.playeraim.localPosition.ToString():"off")} "
			+$"kills plane={info.killnum_plane} ship={info.killnum_ship} build={info.killnum_build} deaths={info.diednum} streak={player.contikill}";
	}
	
	static void Main()
	{
		plane_smothfollow player=build();
		Console.WriteLine(status(player));
		string line;
		while((line=Console.ReadLine())!=null)
		{
			// Blank lines print nothing, not even status.
			if(line.Trim().Length==0)
			{
				continue;
			}
			try
			{
				string result=command(player,line);
				if(result!=null)
				{
					Console.WriteLine(result);
				}
			}
			catch(Exception e)
			{
				// An error does not end the loop; status is still printed after a failed command.
				Console.WriteLine("error: "+(e.InnerException??e).Message);
			}
			Console.WriteLine(status(player));
		}
	}
}

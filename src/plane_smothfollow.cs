/*
 * Drives the player plane's visible body, cameras, weapons and death sequence. Each LateUpdate,
 * followmove eases this rig toward the PlaneMoveController transform. The tail and wing surfaces
 * are animated from joystick or tilt input. Guns and missiles are fired from flags set elsewhere
 * or from the J key, and trail smoke, jet scale, the speed effect and the camera FOV are adjusted.
 * init_plane must run before LateUpdate, because it sets m_Transform and the static instance.
 * Damage enters through getdamage; a fatal hit sets isdied, which switches LateUpdate to
 * diedfun/diedmove until Reset_posrot revives the plane. Bullets, missiles and effects come from
 * pools, are placed at muzzle transforms and carry the damage values stored by init_player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class plane_smothfollow : MonoBehaviour   
{
	
	/// <summary>
	/// Static handle that init_plane sets only while it is empty; OnDestroy clears it.
	/// </summary>
	public static plane_smothfollow instance;
	
	public HealthController PlayerHealth;
	
	public bool isdied;
	
	public Transform target;
	
	public Transform bodypoint;
	
	public Transform m_Transform;
	
	public Camera mainCam;
	
	public Camera nearCam;
	
	public CamMove cam_move;
	
	/// <summary>
	/// Both are multiplied by Time.deltaTime to form the Lerp factor in followmove. For example,
	/// posDamping 5 at 60 fps gives t≈0.083, so each frame closes about 8% of the remaining gap.
	/// </summary>
	public float posDamping;
	public float rotationDamping;
	
	public Transform plane_body;
	
	public Transform leftblank;
	
	public Transform rightblank;
	
	public Transform leftempennage;
	
	public Transform rightempennage;
	
	/// <summary>
	/// Tail deflection in degrees at full stick; the sign is inverted, so pushing forward gives a
	/// negative angle.
	/// </summary>
	public float empennage_angle;
	
	private float empennage_curangle;
	
	/// <summary>
	/// Wing surface deflection in degrees at full roll input; the left surface gets the negated
	/// value and the right gets the positive one.
	/// </summary>
	public float flank_angle;
	
	private float flank_curangle_left;
	
	private float flank_curangle_right;
	
	public Transform left_fire;
	
	public Transform right_fire;
	
	public Transform left_missile;
	
	public Transform right_missile;
	
	public Transform left_jet;
	
	public Transform right_jet;
	
	public Transform youdaodan_point;
	
	public GameObject speedsmoke;
	
	public float machinespeed;
	
	public float guidemissilespeed;
	
	/// <summary>
	/// machinegunFlag, guidedmissileFlag, singlemissileFlag and accflag are read every frame in
	/// LateUpdate. The J and Z keys act like machinegunFlag and accflag.
	/// </summary>
	public bool machinegunFlag;
	
	public bool guidedmissileFlag;
	
	public bool singlemissileFlag;
	
	public bool accflag;
	
	public bool decflag;
	
	public float fightdistance;
	
	/// <summary>
	/// Missiles registered as aiming at this plane: addaimMissile adds to it, decaimMissile removes
	/// from it, and youdaodanfire empties it.
	/// </summary>
	public List<missilemove> curMissileAimlist=new List<missilemove>();
	
	private bulletmove curbullet;
	
	private missilemove curmissile;
	
	/// <summary>
	/// Assigned as targetAI on every machine-gun bullet.
	/// </summary>
	public AIController curAI;
	
	public int bullet_hurtdamage;
	public int bullet_penetrationVal;
	
	public int missile_hurtdamage;
	public int missile_penetrationVal;
	
	public int missile_duo_hurt;
	public int missile_duo_pen;
	
	/// <summary>
	/// Targets for the multi-missile volley; missileShotduo fires one missile per entry.
	/// </summary>
	public List<AIController> curAIList;
	
	/// <summary>
	/// Lock target handed to each single missile.
	/// </summary>
	public AIController missileCurAi;
	
	//爆炸特效
	public Effectobj lowhpsmoke;
	public Effectobj explosionobj;
	
	//挂载爆炸特效的地方
	public Transform effectpoint;
	
	/// <summary>
	/// Seconds since death. getdamage resets it on the killing hit, and diedfun accumulates it.
	/// diedmove replays the explosion after 3 s, and diedfun hides the body after 4 s.
	/// </summary>
	public float diedtime;
	
	//游戏结束统计信息
	public FightInfo fightinfo;
	/// <summary>
	/// contikill holds the best streak of plane kills, and curconti the running one.
	/// change_fightinfo raises curconti only for AI planes; getdamage compares and commits it on
	/// death, then zeroes it.
	/// </summary>
	public int contikill;
	private int curconti;
	
	//开启加速效果
	public GameObject speedeffect;
	
	//相机摄像机裁剪距离
	private float[] camculldistance=new float[32];
	
	/// <summary>
	/// Latches that allow one missile shot per press; LateUpdate clears them when the matching flag
	/// goes false.
	/// </summary>
	private bool havemissileshot;
	private bool havemissileshotduo;
	
	private bool isexplo;
	
	/// <summary>
	/// One side toggle shared by the gun, the untargeted multi-missile and the single missile, so
	/// firing one weapon also shifts the side the next weapon uses.
	/// </summary>
	private bool isleftfire;
	
	private Effectobj tempeffect;
	
	/// <summary>
	/// Local positions of the speed effect under the main camera; farpos sits 4.5 units ahead along
	/// the camera's z axis.
	/// </summary>
	private Vector3 nearpos = Vector3.zero;
    private Vector3 farpos = new Vector3(0, 0, 4.5f);

	/// <summary>
	/// Scratch values for playerAim, kept as fields between calls.
	/// </summary>
	private float playerspeed=0;
	public bool isaim;
	public Vector3 aimpos;
	private Vector3 targetDir;
	private float angle;
	private float distance;
	private float a;
	private float b;
	private float c;
	private float d;
	private float r;
	
	/// <summary>
	/// Set by crashcollision and cleared on init and revive. It decides whether death is handled by
	/// the camera or by the falling body.
	/// </summary>
	private bool iscrash_collision;
	
	private Vector3 crashpoint;
	
	void Start()
	{
		// Takes the follow target and the body anchor from PlaneMoveController, then snaps the
		// body onto the anchor so the first follow frame starts aligned.
		target=PlaneMoveController.instance.transform;	
		bodypoint=PlaneMoveController.instance.bodypoint;
		plane_body.localPosition=bodypoint.localPosition;
		plane_body.localRotation=bodypoint.localRotation;
		if(speedsmoke.active)
		{
			speedsmoke.SetActiveRecursively(false);
		}
		contikill=0;
		curconti=0;
	}
	
	//设置加速特效在相机下的位置
	public void set_speedeffect(GameObject spobj)
	{
		// Parents the effect to the main camera so it moves with the view, then zeroes its local
		// pose.
		speedeffect=spobj;	
		speedeffect.transform.parent=mainCam.transform;
		speedeffect.transform.localPosition=Vector3.zero;
		speedeffect.transform.localRotation=Quaternion.Euler(Vector3.zero);
	}
	
	public void set_speedpos()
	{
		// Returns the speed effect to the camera origin; getdamage calls this on a non-crash
		// death.
		speedeffect.transform.localPosition=Vector3.zero;
		speedeffect.transform.localRotation=Quaternion.Euler(Vector3.zero);
	}
	
	public void init_plane()
	{
		// Per-layer cull distances for the 32 Unity layers; a zero entry falls back to the camera
		// far clip plane.
		camculldistance[11]=3000;
		camculldistance[11]=4000;//加大海洋的可视距离
		camculldistance[13]=3000;
		camculldistance[14]=3000;
		camculldistance[15]=3000;
		camculldistance[16]=5000;//能看到的山
		camculldistance[17]=3000;
		camculldistance[18]=3000;
		mainCam.layerCullDistances=camculldistance;
		
		// Caches the transform that LateUpdate, followmove and the aim code read every frame.
		m_Transform=transform;
		
		if(instance==null)
		{
			instance=this;	
		}
		
		// Hides the muzzle flashes until the gun first fires.
		initObj();
		
		isdied=false;
		explosionobj=null;
		lowhpsmoke=null;
		iscrash_collision=false;
		
		isexplo=false;
		// AIPool and the minimap both receive plane_body, the visible mesh, rather than the rig
		// root.
		AIPool.instance.initinfo(fightdistance,plane_body);
		minimapcontroller.instance.initinfo(plane_body);
		
		init_player(GlobalInf.CurPlayerAtt.curweapon,GlobalInf.CurPlayerAtt.curheal);
	}
	
	public void init_player(player_weapon curweapon,heal_att curheal)
	{
		// Applies health first, then picks weapon values. When GlobalInf.gamefirst is set, fixed
		// numbers replace curweapon and multi-missile damage is zero, although curweapon still
		// drives the weapon UI.
		PlayerHealth.set_heal(curheal);
		if(GlobalInf.gamefirst)
		{
			bullet_hurtdamage=40;
			bullet_penetrationVal=20;
			
			missile_hurtdamage=620;
			missile_penetrationVal=20;
			
			missile_duo_hurt=0;
			missile_duo_pen=0;
		}
		else
		{
			bullet_hurtdamage=curweapon.machgun;
			bullet_penetrationVal=curweapon.machgun_pen;
			
			missile_hurtdamage=curweapon.missile;
			missile_penetrationVal=curweapon.missile_pen;
			
			missile_duo_hurt=curweapon.missile_duo;
			missile_duo_pen=curweapon.missile_duo_pen;
		}
		
		UIController.instance.weaponUIcon.initinfo(curweapon);
	}
	
	public void Reset_posrot()
	{
		// Revives the plane. Pooled effects are recycled before their fields are nulled so the
		// pool gets them back, and the body that diedfun deactivated is shown again.
		PlaneMoveController.instance.reset_pos();
		plane_body.localPosition=bodypoint.localPosition;
		plane_body.localRotation=bodypoint.localRotation;
		isdied=false;
		if(lowhpsmoke!=null)
		{
			EffectPool.instance.RecycleEffect(EFFECTTYPE.lowhpsmoke,lowhpsmoke);
		}
		if(explosionobj!=null)
		{
			EffectPool.instance.RecycleEffect(EFFECTTYPE.diedexplosion,explosionobj);
		}
		explosionobj=null;
		lowhpsmoke=null;
		iscrash_collision=false;
		isexplo=false;
		
		cam_move.reset();
		
		PlayerHealth.resetheal();
		// Pushes the restored HP to the UI; false is the same isbullet argument that getdamage
		// passes.
		UIController.instance.change_playerHP(PlayerHealth.CurrentHP,PlayerHealth.MaxHP,false);
		
		plane_body.gameObject.SetActiveRecursively(true);
		
		UIController.instance.shakeui.stopshake();
	}
	
	/// <summary>
	/// 得到游戏结算信息
	/// </summary>
	public planefightinfo GetPlayerFightinfo()
	{
		// -1 is the plane index used for the player, matching the parent id the player's own shots
		// pass to shot().
		return new planefightinfo(){planeindex=-1,selfinfo=fightinfo};
	}
	
	public void change_fightinfo(AI_TYPE diedtype)
	{
		// Only AI planes extend the kill streak. Ships have their own counter, five structure-like
		// types all count as buildings, and any other type is ignored.
		switch(diedtype)
		{
			case AI_TYPE.aiplane:
				fightinfo.killnum_plane++;
				curconti++;
				break;
			case AI_TYPE.aiship:
				fightinfo.killnum_ship++;
				break;
			case AI_TYPE.building:
				fightinfo.killnum_build++;
				break;
			case AI_TYPE.aibunker:
				fightinfo.killnum_build++;
				break;
			case AI_TYPE.aihgtw:
				fightinfo.killnum_build++;
				break;
			case AI_TYPE.aiboss:
				fightinfo.killnum_build++;
				break;
			case AI_TYPE.smallbuild:
				fightinfo.killnum_build++;
				break;
		}
	}
	
	public void getdamage(int hurt,int pene,int parent,bool isbullet)
	{
		// The early return keeps a dead plane from counting extra deaths or spawning more effects.
		// parent is the attacker id forwarded to AIPool; -2 comes from crashcollision.
		if(isdied||GlobalInf.gameover)
		{
			return;
		}
		
		// A true result is handled as the killing blow. The hit sound, HP bar update and low-HP
		// smoke below still run on that same call.
		if(PlayerHealth.getDamage(hurt,pene))
		{
			fightinfo.diednum++;
			AIPool.instance.check_fightinfo(AI_TYPE.aiplane,parent,-1);
			// The relive UI appears only in single mode and outside gamefirst.
			if(GlobalInf.gamemode == GameMode.single&&!GlobalInf.gamefirst)
			{
				GameUIController.instance.enable_reliveui();
			}
			// On a crash, diedmove hands the camera to cam_move.diedmove; otherwise the camera
			// shakes and the speed effect is pulled back.
			if(!iscrash_collision)
			{
				//玩家死亡相机抖动
				cam_move.isdied=true;
				set_speedpos();
			}
			isdied=true;
			diedtime=0;
			if(curconti>contikill)
			{
				contikill=curconti;
			}
			curconti=0;
			//触发爆炸特效
			if(explosionobj==null)
			{
				explosionobj=EffectPool.instance.GetEffectObj(EFFECTTYPE.diedexplosion);
				if(explosionobj!=null)
				{
					explosionobj.transform.parent=effectpoint;
					// A crash places the explosion at crashpoint, 10 units behind the rig, instead
					// of at effectpoint.
					if(parent==-2)
					{
						explosionobj.transform.position=crashpoint;
					}
					else
					{
						explosionobj.transform.localPosition=Vector3.zero;
					}
					if(!explosionobj.gameObject.active)
					{
						explosionobj.gameObject.SetActiveRecursively(true);
					}
				}
			}
			
			MonoInstance<AudioController>.instance.stop(AudioType.Gun);
			MonoInstance<AudioController>.instance.play(AudioType.playerExplosion);
		}
		if(isbullet)
		{
			MonoInstance<AudioController>.instance.play(AudioType.BulletHit);
		}
		else
		{
			MonoInstance<AudioController>.instance.play(AudioType.MissileHit);
		}
		
		UIController.instance.change_playerHP(PlayerHealth.CurrentHP,PlayerHealth.MaxHP,isbullet);
		
		// The smoke is fetched once and held until diedfun or Reset_posrot recycles it.
		if(PlayerHealth.check_lowhp()&&lowhpsmoke==null)
		{
			lowhpsmoke=EffectPool.instance.GetEffectObj(EFFECTTYPE.lowhpsmoke);
			if(lowhpsmoke!=null)
			{
				lowhpsmoke.transform.parent=effectpoint;
				lowhpsmoke.transform.localPosition=Vector3.zero;
				if(!lowhpsmoke.gameObject.active)
				{
					lowhpsmoke.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	public void diedfun()
	{
		// Once diedtime passes 4 s, recycles both effects and hides the body; the plane stays
		// hidden until Reset_posrot.
		diedtime+=Time.deltaTime;
		if(diedtime>4)
		{
			diedtime=0;
			if(lowhpsmoke!=null)
			{
				EffectPool.instance.RecycleEffect(EFFECTTYPE.lowhpsmoke,lowhpsmoke);
			}
			if(explosionobj!=null)
			{
				EffectPool.instance.RecycleEffect(EFFECTTYPE.diedexplosion,explosionobj);
			}
			lowhpsmoke=null;
			explosionobj=null;
			//死亡销毁飞机
			plane_body.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// 死亡的时候，飞机继续移动
	/// </summary>
	public void diedmove()
	{
		// Without a crash, the body keeps flying at the last PlaneMoveController speed while
		// slowly pitching toward 85° nose-down (t = 0.2·deltaTime). After 3 s the explosion is
		// toggled off and on to replay it, and isexplo limits that to once.
		if(iscrash_collision)
		{
			cam_move.diedmove();	
		}
		else
		{
			plane_body.transform.Translate(0,0,Time.deltaTime*PlaneMoveController.instance.speed);
			plane_body.rotation=Quaternion.Lerp(plane_body.rotation,Quaternion.Euler(85,0,0),Time.deltaTime*0.2f);
			if(diedtime>3&&!isexplo)
			{
				isexplo=true;
				if(explosionobj!=null)
				{
					explosionobj.gameObject.SetActiveRecursively(false);
					explosionobj.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	public float GetHPpercent()
	{
		// The float cast avoids integer division; for example, 250 of 1000 HP gives 0.25 instead
		// of 0.
		return (float)PlayerHealth.CurrentHP/PlayerHealth.MaxHP;
	}
	
	void OnDestroy()
	{
		// Drops the static handle so later lookups do not reach a destroyed component.
		if(instance!=null)
		{
			instance=null;
		}
	}
	
	public void initObj()
	{
		left_fire.gameObject.SetActiveRecursively(false);
		right_fire.gameObject.SetActiveRecursively(false);
	}
	
	//follow摄像机
	void LateUpdate()
	{
		// Runs after the frame's movement so followmove reads the target's final pose. A dead
		// plane runs only the death path, and game over freezes following.
		if(isdied)
		{
			diedfun();
			
			diedmove();
			
			return;
		}
		
		if(GlobalInf.gameover)
		{
			return;
		}
		followmove();
		
		rotate_empennage_android();
		rotate_flank_android();

		// While groundtrigger.triggered is set, the reticle, weapons, smoke and jets are skipped,
		// but the speed effect and FOV below still update.
		if(!groundtrigger.triggered)
		{
			// The reticle, projected 180 units ahead of the body, is shown only when the main
			// camera sits behind the rig (negative local z).
			if(m_Transform.InverseTransformPoint(mainCam.transform.position).z<0)
			{
				UIController.instance.SetPlayerAim(mainCam.WorldToScreenPoint(plane_body.position+plane_body.forward*180),true);
			}
			else
			{
				UIController.instance.SetPlayerAim(Vector3.zero,false);
			}
		
			// One bullet per frame with alternating sides ties the fire rate to frame rate; for
			// example, 60 fps gives 60 bullets/s, 30 per muzzle.
			if(machinegunFlag||Input.GetKey (KeyCode.J))
			{
				if(!left_fire.gameObject.active)
				{	
					left_fire.gameObject.SetActiveRecursively(true);
					right_fire.gameObject.SetActiveRecursively(true);
				}
				machineBullet();
			}
			else
			{
				MonoInstance<AudioController>.instance.stop(AudioType.Gun);
				if(left_fire.gameObject.active)
				{
					left_fire.gameObject.SetActiveRecursively(false);
					right_fire.gameObject.SetActiveRecursively(false);
				}
			}
		
			if(guidedmissileFlag)
			{
				missileShotduo();
			}
			else
			{
				havemissileshotduo=false;
			}
		
			if(singlemissileFlag)
			{
				singleMissileShot();
			}
			else
			{
				havemissileshot=false;
			}
			
			//打开尾烟
			if(accflag||Input.GetKey (KeyCode.Z)||PlaneMoveController.instance.speed>120)
			{
				//高度大于500
				if(m_Transform.position.y>500&&GlobalInf.ishavespeedsmoke)
				{
					if(!speedsmoke.active)
					{
						speedsmoke.SetActiveRecursively(true);
					}
				}
				else
				{
					if(speedsmoke.active)
					{
						speedsmoke.SetActiveRecursively(false);
					}
				}
				if(GlobalInf.CurrentQuality>QualityType.middle)
				{
					left_jet.localScale=new Vector3(1,1,Mathf.Lerp(left_jet.localScale.z,1.3f,Time.deltaTime));
					if(right_jet!=null)
					{
						right_jet.localScale=new Vector3(1,1,Mathf.Lerp(right_jet.localScale.z,1.3f,Time.deltaTime));	
					}
				}
			}
			else
			{
				if(speedsmoke.active)
				{
					speedsmoke.SetActiveRecursively(false);
				}
				if(GlobalInf.CurrentQuality>QualityType.middle)
				{
					left_jet.localScale=new Vector3(1,1,Mathf.Lerp(left_jet.localScale.z,1f,Time.deltaTime));
					if(right_jet!=null)
					{
						right_jet.localScale=new Vector3(1,1,Mathf.Lerp(right_jet.localScale.z,1f,Time.deltaTime));	
					}
				}
			}
		}
		
		// Acceleration eases FOV toward 75 at 0.4·deltaTime, and release eases it back to 60 at
		// half that rate. The near camera copies the value, and pitch audio changes only above
		// speed 140.
		if(accflag||Input.GetKey (KeyCode.Z))
		{
			if(speedeffect!=null)
			{
				// The speed effect moves out to farpos only above altitude 200 at speed over 140;
				// otherwise it eases back to nearpos.
				if(m_Transform.position.y>200&&PlaneMoveController.instance.speed>140)
				{
					speedeffect.transform.localPosition=Vector3.Lerp(speedeffect.transform.localPosition,farpos,Time.deltaTime*1);
				}
				else
				{
					speedeffect.transform.localPosition=Vector3.Lerp(speedeffect.transform.localPosition,nearpos,Time.deltaTime*1);
				}
			}
			
			//飞机加速大于140的时候，还加速，调大fov
			if(PlaneMoveController.instance.speed>140)
			{
				MonoInstance<AudioController>.instance.setpitch_acc();
			}
			mainCam.fieldOfView=Mathf.Lerp(mainCam.fieldOfView,75,0.4f*Time.deltaTime);
			nearCam.fieldOfView=mainCam.fieldOfView;
		}
		else
		{
			if(speedeffect!=null)
			{
				speedeffect.transform.localPosition=Vector3.Lerp(speedeffect.transform.localPosition,nearpos,Time.deltaTime*1);
			}
			mainCam.fieldOfView=Mathf.Lerp(mainCam.fieldOfView,60,0.2f*Time.deltaTime);
			nearCam.fieldOfView=mainCam.fieldOfView;
			if(PlaneMoveController.instance.speed>140)
			{
				MonoInstance<AudioController>.instance.setpitch_dec();
			}
		}
	}
	
	public void machineBullet()
	{
		
		// Each bullet spawns 15 units ahead of the active muzzle along its forward. An empty pool
		// returns before the side toggles, so the next frame retries the same side.
		if(isleftfire)
		{
			curbullet=bulletpool.instance.GetplayerBullet();
		
			if(curbullet==null)
			{
				return;	
			}
		
			MonoInstance<AudioController>.instance.play(AudioType.Gun);
			curbullet.transform.position=left_fire.position+left_fire.forward*15;
			curbullet.transform.rotation=left_fire.rotation;
			curbullet.targetAI=curAI;
			curbullet.isplayerbullet=true;
			curbullet.movespeed=machinespeed;
			curbullet.shot(bullet_hurtdamage,bullet_penetrationVal,-1);
			UIController.instance.showbulletnum(1);//左机炮
			isleftfire=false;
		}
		else
		{
			curbullet=bulletpool.instance.GetplayerBullet();
		
			if(curbullet==null)
			{
				return;	
			}
		
			MonoInstance<AudioController>.instance.play(AudioType.Gun);
			curbullet.transform.position=right_fire.position+right_fire.forward*15;
			curbullet.transform.rotation=right_fire.rotation;
			curbullet.targetAI=curAI;
			curbullet.isplayerbullet=true;
			curbullet.movespeed=machinespeed;
			curbullet.shot(bullet_hurtdamage,bullet_penetrationVal,-1);
			UIController.instance.showbulletnum(1);//右机炮
			isleftfire=true;
		}
	}
	
	//多导弹发射
	public void missileShotduo()
	{
		// The latch allows one volley per press. With targets, each target gets a missile from the
		// side its local x falls on (x ≤ 0, including dead ahead, uses the left). An empty pool or
		// a missile count of zero returns and skips the remaining targets until the next press.
		// Without targets, one untargeted missile alternates sides.
		if(havemissileshotduo)
		{
			return;
		}	
		havemissileshotduo=true;
		
		if(curAIList.Count>0)
		{
			for(int i=0;i<curAIList.Count;i++)
			{
				if(m_Transform.InverseTransformPoint(curAIList[i].m_transform.position).x<=0)
				{
					//左边的一发
					if(UIController.instance.weaponUIcon.cur_missile>0)
					{
						curmissile=missilepool.instance.GetMissileduo();	
					}
					else
					{
						curmissile=null;
					}
					if(curmissile==null)
					{
						return;	
					}
			
					MonoInstance<AudioController>.instance.play(AudioType.Missile);
	
					curmissile.transform.position=left_missile.position;
			
					curmissile.transform.rotation=left_missile.rotation;
			
				
					curmissile.targetAI=curAIList[i];
						
					curmissile.isplayerbullet=true;
					curmissile.movespeed=guidemissilespeed;
					curmissile.shot(missile_duo_hurt,missile_duo_pen,-1,PlaneMoveController.instance.speed);
					UIController.instance.showbulletnum(2);//多弹头导弹
				}
				else
				{
					//右边的一发
					if(UIController.instance.weaponUIcon.cur_missile>0)
					{
						curmissile=missilepool.instance.GetMissileduo();	
					}
					else
					{
						curmissile=null;
					}
					if(curmissile==null)
					{
						return;	
					}
			
					MonoInstance<AudioController>.instance.play(AudioType.Missile);
	
					curmissile.transform.position=right_missile.position;
			
					curmissile.transform.rotation=right_missile.rotation;
			
					curmissile.targetAI=curAIList[i];
					
					curmissile.isplayerbullet=true;
					curmissile.movespeed=guidemissilespeed;
					curmissile.shot(missile_duo_hurt,missile_duo_pen,-1,PlaneMoveController.instance.speed);
					UIController.instance.showbulletnum(2);//多弹头导弹
				}
			}	
		}
		else
		{
			if(isleftfire)
			{
				if(UIController.instance.weaponUIcon.cur_missile>0)
				{
					curmissile=missilepool.instance.GetMissileduo();	
				}
				else
				{
					curmissile=null;
				}
				if(curmissile==null)
				{
					return;	
				}
			
				MonoInstance<AudioController>.instance.play(AudioType.Missile);
	
				curmissile.transform.position=left_missile.position;
			
				curmissile.transform.rotation=left_missile.rotation;
			
				curmissile.targetAI=null;
			
				curmissile.isplayerbullet=true;
				curmissile.movespeed=guidemissilespeed;
				curmissile.shot(missile_duo_hurt,missile_duo_pen,-1,PlaneMoveController.instance.speed);
				UIController.instance.showbulletnum(2);//多弹头导弹
				isleftfire=false;
			}
			else
			{
				if(UIController.instance.weaponUIcon.cur_missile>0)
				{
					curmissile=missilepool.instance.GetMissileduo();	
				}
				else
				{
					curmissile=null;
				}
				if(curmissile==null)
				{
					return;	
				}
			
				MonoInstance<AudioController>.instance.play(AudioType.Missile);
	
				curmissile.transform.position=right_missile.position;
			
				curmissile.transform.rotation=right_missile.rotation;
			
				curmissile.targetAI=null;
			
				curmissile.isplayerbullet=true;
				curmissile.movespeed=guidemissilespeed;
				curmissile.shot(missile_duo_hurt,missile_duo_pen,-1,PlaneMoveController.instance.speed);
				UIController.instance.showbulletnum(2);//多弹头导弹
				isleftfire=true;
			}
		}
	}
	
	public void singleMissileShot()
	{
		// The latch allows one shot per press. An empty pool fires nothing, yet the latch still
		// holds until release.
		if(havemissileshot)
		{
			return;
		}
		havemissileshot=true;
		curmissile=missilepool.instance.GetMissile();
		
		if(curmissile!=null)
		{
			MonoInstance<AudioController>.instance.play(AudioType.Missile);
			
			if(isleftfire)
			{
				curmissile.transform.position=left_missile.position;
				curmissile.transform.rotation=left_missile.rotation;
				curmissile.targetAI=missileCurAi;//导弹的跟踪锁定
				curmissile.isplayerbullet=true;
				curmissile.movespeed=guidemissilespeed;
				curmissile.shot(missile_hurtdamage,missile_penetrationVal,-1,PlaneMoveController.instance.speed);
				isleftfire=false;
			}
			else
			{
				curmissile.transform.position=right_missile.position;
				curmissile.transform.rotation=right_missile.rotation;
				curmissile.targetAI=missileCurAi;//导弹的跟踪锁定
				curmissile.isplayerbullet=true;
				curmissile.movespeed=guidemissilespeed;
				curmissile.shot(missile_hurtdamage,missile_penetrationVal,-1,PlaneMoveController.instance.speed);
				isleftfire=true;
			}
			UIController.instance.showbulletnum(3);//制导导弹
		}
	}
	

	public void youdaodanfire()
	{
		// The effect is attached at youdaodan_point. Every registered missile then loses its
		// target and the list is emptied, even when no effect was available.
		tempeffect=EffectPool.instance.GetEffectObj(EFFECTTYPE.youdaodan);
		if(tempeffect!=null)
		{
			tempeffect.transform.parent=youdaodan_point;
			tempeffect.transform.localPosition=Vector3.zero;
			tempeffect.transform.localRotation=Quaternion.identity;
			tempeffect.showeffect();
			UIController.instance.showbulletnum(4);//幽灵弹
		}
		
		//发射了幽灵弹
		for(int i=0;i<curMissileAimlist.Count;i++)
		{
			curMissileAimlist[i].targetTra=null;
			curMissileAimlist[i].ishaveaim=false;
		}
		curMissileAimlist.Clear();
	}
	
	public void addaimMissile(missilemove mis)
	{
		// Duplicates are not checked; the same missile added twice needs two decaimMissile calls.
		curMissileAimlist.Add(mis);	
	}
	
	public void decaimMissile(missilemove mis)
	{
		// mis must be in the list, since an index of -1 passed to RemoveAt throws
		// ArgumentOutOfRangeException. The aim warning clears only once the last missile is
		// removed.
		curMissileAimlist.RemoveAt(curMissileAimlist.IndexOf(mis));
		mis.ishaveaim=false;
		if(curMissileAimlist.Count==0)
		{
			UIController.instance.planeisaim(false);
		}
	}
	
	public void followmove()
	{
		// The rig eases toward the target's world pose, and the body eases toward bodypoint's
		// local pose, both using the same damping.
		if(target==null){return;}
		m_Transform.position=Vector3.Lerp(m_Transform.position, target.position, Time.deltaTime*posDamping);
		m_Transform.rotation=Quaternion.Lerp(m_Transform.rotation, target.rotation, Time.deltaTime*rotationDamping);
		
		plane_body.localPosition=Vector3.Lerp(plane_body.localPosition, bodypoint.localPosition, Time.deltaTime*posDamping);
		plane_body.localRotation=Quaternion.Lerp(plane_body.localRotation,bodypoint.localRotation, Time.deltaTime*rotationDamping);
	}
	
	public void rotate_empennage()
	{
		// Keyboard version with a 0.5 dead zone. LerpAngle works from the current local x and
		// takes the short way across 0/360, so 350° heading to 10° passes through 0°, not 180°.
		if(leftempennage==null){return;}
		
		if(Mathf.Abs(Input.GetAxis("Vertical"))>=0.5f)
		{
			empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,-Input.GetAxis("Vertical")*empennage_angle,Time.deltaTime*4);	
		}
		else
		{
			empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,0,Time.deltaTime*2);
		}
		leftempennage.localRotation=Quaternion.Euler(empennage_curangle,0,0);
		rightempennage.localRotation=Quaternion.Euler(empennage_curangle,0,0);
	}
	
	public void rotate_empennage_android()
	{
		// Joystick mode pitches from joystickAxis.y; tilt mode pitches from gravityAxis.x. The
		// dead zone is 0.1, and centering runs at half the deflection speed. For example,
		// empennage_angle 20 with input 0.5 targets -10°.
		if(leftempennage==null){return;}
		if(GlobalInf.PlaneCtrlType==CtrlType.joystick)
		{
			if(Mathf.Abs(Joystick.joystickAxis.y)>=0.1f)
			{
				empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,-Joystick.joystickAxis.y*empennage_angle,Time.deltaTime*4);	
			}
			else
			{
				empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,0,Time.deltaTime*2);
			}
		}
		else
		{
			if(Mathf.Abs(Joystick.gravityAxis.x)>=0.1f)
			{
				empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,-Joystick.gravityAxis.x*empennage_angle,Time.deltaTime*4);	
			}
			else
			{
				empennage_curangle=Mathf.LerpAngle(leftempennage.localEulerAngles.x,0,Time.deltaTime*2);
			}
		}
		leftempennage.localRotation=Quaternion.Euler(empennage_curangle,0,0);
		rightempennage.localRotation=Quaternion.Euler(empennage_curangle,0,0);
	}
	
	public void rotate_flank()
	{
		// Keyboard version with a 0.5 dead zone. The two wings take opposite signs, and their
		// local y and z are kept.
		if(leftblank==null){return;}
		
		if(Mathf.Abs(Input.GetAxis("Horizontal"))>=0.5f)
		{
			flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,-Input.GetAxis("Horizontal")*flank_angle,Time.deltaTime*4);
			if(rightblank!=null)
			{
				flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,Input.GetAxis("Horizontal")*flank_angle,Time.deltaTime*4);	
			}
		}
		else
		{
			flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,0,Time.deltaTime*2);
			if(rightblank!=null)
			{
				flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,0,Time.deltaTime*2);
			}
		}
		leftblank.localRotation=Quaternion.Euler(flank_curangle_left,leftblank.localEulerAngles.y,leftblank.localEulerAngles.z);
		if(rightblank!=null)
		{
			rightblank.localRotation=Quaternion.Euler(flank_curangle_right,rightblank.localEulerAngles.y,rightblank.localEulerAngles.z);	
		}
	}
	
	
	public void rotate_flank_android()
	{
		// Roll comes from joystickAxis.x in joystick mode and from gravityAxis.y in tilt mode,
		// with the same 0.1 dead zone as the tail.
		if(leftblank==null){return;}
		if(GlobalInf.PlaneCtrlType==CtrlType.joystick)
		{
			if(Mathf.Abs(Joystick.joystickAxis.x)>=0.1f)
			{
				flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,-Joystick.joystickAxis.x*flank_angle,Time.deltaTime*4);
				if(rightblank!=null)
				{
					flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,Joystick.joystickAxis.x*flank_angle,Time.deltaTime*4);	
				}
			}
			else
			{
				flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,0,Time.deltaTime*2);
				if(rightblank!=null)
				{
					flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,0,Time.deltaTime*2);
				}
			}
		}
		else
		{
			if(Mathf.Abs(Joystick.gravityAxis.y)>=0.1f)
			{
				flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,-Joystick.gravityAxis.y*flank_angle,Time.deltaTime*4);
				if(rightblank!=null)
				{
					flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,Joystick.gravityAxis.y*flank_angle,Time.deltaTime*4);	
				}
			}
			else
			{
				flank_curangle_left=Mathf.LerpAngle(leftblank.localEulerAngles.x,0,Time.deltaTime*2);
				if(rightblank!=null)
				{
					flank_curangle_right=Mathf.LerpAngle(rightblank.localEulerAngles.x,0,Time.deltaTime*2);
				}
			}
		}
		leftblank.localRotation=Quaternion.Euler(flank_curangle_left,leftblank.localEulerAngles.y,leftblank.localEulerAngles.z);
		if(rightblank!=null)
		{
			rightblank.localRotation=Quaternion.Euler(flank_curangle_right,rightblank.localEulerAngles.y,rightblank.localEulerAngles.z);	
		}
	}
	//根据目前的坐标和速度算出瞄准点
	public Vector3 playerAim(Vector3 bulletpos,float bulletspeed)
	{
		// Below speed 1, the ratio bulletspeed/playerspeed is never formed, and the plane position
		// is used directly.
		playerspeed=PlaneMoveController.instance.speed;
		aimpos=Vector3.zero;
		if(playerspeed<1)
		{	
			isaim=true;
			aimpos=plane_body.position;//用飞机当前的坐标继续计算	
		}
		else
		{
			targetDir = bulletpos-plane_body.position;
			angle=Vector3.Angle(targetDir,plane_body.forward);
			distance=targetDir.magnitude;
		
			// The MyMath values combine the speed ratio, the distance and the angle to the body's
			// forward. The result d must be finite and non-negative, and the root r is a distance
			// along the forward axis; a negative r is rejected.
			a=MyMath.GetPom((bulletspeed/playerspeed),2);
			b=MyMath.GetRad(distance,angle);
			c=distance*distance;
			d=MyMath.GetDelta(a,b,c);
			isaim=(d>=0&&!float.IsNaN(d)&&!float.IsInfinity(d));
			if(isaim)
			{
				r=MyMath.GetSqrtOfMath(a,b,d);
			
				if(r<0f)
				{
					isaim=false;	
				}
				aimpos=plane_body.position+plane_body.forward*r;
			}
		}
		
		// Every failed solve returns the body position. A solved point that lands exactly at the
		// world origin is treated as a failure too.
		if(aimpos==Vector3.zero||!isaim)
        {
            aimpos=plane_body.position;
        }
		return aimpos;
	}
	
	/// <summary>
	/// 飞机在空中直接撞击敌人
	/// </summary>
	public void crashcollision()
	{
		// The crash point and flag are set before getdamage, so that call skips the camera shake
		// and places the explosion at crashpoint. Damage equals MaxHP with ArmorVal as
		// penetration, and parent -2 marks the crash.
		crashpoint=m_Transform.position-m_Transform.forward*10;
		iscrash_collision=true;
		getdamage(PlayerHealth.MaxHP,PlayerHealth.ArmorVal,-2,false);
	}
	
	/// <summary>
	/// 得到目标的提前量坐标
	/// </summary>
	/// <returns></returns>
	public Vector3 GetForwardpos()
	{
		// Flattening and normalizing forward keeps the 1500-unit lead horizontal. For example, a
		// level rig at (0,100,0) facing +z yields (-300,500,1500). A vertical forward normalizes
		// to zero, leaving only the side and up offsets.
		Vector3 curdir=m_Transform.forward;
		curdir.y=0;
		curdir=curdir.normalized;
		
		return m_Transform.position + curdir*1500-m_Transform.right*300+Vector3.up*400;
	}
}

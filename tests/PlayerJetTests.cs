/*
 * Tests the player jet's follow controller on a scripted rig. Each test builds a fresh jet and
 * drives it frame by frame with named held inputs. Enemies are spawned by text command. The tests
 * then read state back from the singletons the jet uses: the AI, bullet, missile, effect and audio
 * pools, the camera and the UI. Expected numbers take one frame as 1/60 s, so a per-second rate r
 * moves a value r/60 of the way in one frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The singletons, GlobalInf, Time and Input are static: the tests of this one class run one at a
// time, each on a fresh rig from host/.
public class PlayerJetTests
{
	plane_smothfollow p;
	
	/// <summary>
	/// The shared GlobalInf fields are reset before Program.build. With gamefirst true, init uses
	/// first-run weapon values: the next test expects 40 bullet damage and 0 twin-missile damage.
	/// </summary>
	public PlayerJetTests()
	{
		GlobalInf.CurPlayerAtt=new player_att();
		GlobalInf.gamefirst=true;
		GlobalInf.gameover=false;
		GlobalInf.ishavespeedsmoke=true;
		GlobalInf.CurrentQuality=QualityType.high;
		GlobalInf.PlaneCtrlType=CtrlType.joystick;
		p=Program.build();
	}
	
	/// <summary>
	/// Every string in held is an input kept down through all count frames. The forms used here are
	/// a bare name such as "J", "Axis=value", "stick=x,y" and "tilt=x,y".
	/// </summary>
	void frames(int count,params string[] held)
	{
		Program.run(p,count,held);
	}
	
	/// <summary>
	/// Returns the newest enemy by reading ailist[^1], so it relies on the command appending to the
	/// end of the pool list.
	/// </summary>
	AIController enemy(int x,int y,int z)
	{
		Program.command(p,$"enemy {x} {y} {z}");
		return AIPool.instance.ailist[^1];
	}
	
	/// <summary>
	/// Spawns an enemy far to the rear, then deals 5000 damage against 1000 HP with the fourth
	/// argument true, which is a lethal hit.
	/// </summary>
	void kill()
	{
		enemy(0,0,-5000);
		p.getdamage(5000,30,0,true);
	}
	
	static AudioSource sound(AudioType type)
	{
		// The AudioType value is cast to int to index the controller's sources array.
		return AudioController.instance.sources[(int)type];
	}
	
	static void near(Vector3 expected,Vector3 actual)
	{
		// Compares whole vectors by distance with a 0.001 tolerance, and prints both values on
		// failure.
		Assert.True((expected-actual).magnitude<1e-3f,$"{expected} != {actual}");
	}
	
	[Fact]
	public void init_plane_sets_culling_pools_health_and_weapons()
	{
		float[] cull=p.mainCam.layerCullDistances;
		// Checks the asserted cull distances for layers 11 through 18.
		Assert.Equal(new float[]{4000,0,3000,3000,3000,5000,3000,3000},cull.Skip(11).Take(8));
		Assert.Same(p,plane_smothfollow.instance);
		Assert.Same(PlaneMoveController.instance.transform,p.target);
		Assert.Same(PlaneMoveController.instance.bodypoint,p.bodypoint);
		Assert.False(p.speedsmoke.active||p.left_fire.gameObject.active||p.right_fire.gameObject.active);
		Assert.Equal(2000,AIPool.instance.fightdistance);
		Assert.Same(p.plane_body,AIPool.instance.player_body);
		Assert.Same(p.plane_body,minimapcontroller.instance.player_body);
		Assert.Equal(1000,p.PlayerHealth.CurrentHP);
		Assert.Equal(30,p.PlayerHealth.ArmorVal);
		Assert.Equal(40,p.bullet_hurtdamage);
		Assert.Equal(0,p.missile_duo_hurt);
		Assert.Equal(8,UIController.instance.weaponUIcon.cur_missile);
		
		// Calls init again with gamefirst false, so weapon stats come from CurPlayerAtt. A machgun
		// value of 55 becomes the bullet damage, and twin-missile damage becomes 300.
		GlobalInf.gamefirst=false;
		GlobalInf.CurPlayerAtt.curweapon.machgun=55;
		p.init_plane();
		Assert.Equal(55,p.bullet_hurtdamage);
		Assert.Equal(300,p.missile_duo_hurt);
	}
	
	[Fact]
	public void follow_flight_closes_the_damped_gap()
	{
		Transform target=PlaneMoveController.instance.transform;
		target.rotation=Quaternion.Euler(0,90,0);
		p.bodypoint.localPosition=new Vector3(0,-6,0);
		frames(1);
		// The jet starts at x 0, so one frame at a rate of 5 per second closes 5/60 of the gap.
		// For a target at x 600 that gives 50. Rotation is lerped 3/60 of the way toward yaw 90.
		Assert.Equal(target.position.x*5/60,p.transform.position.x,3);
		Assert.Equal(Quaternion.Lerp(Quaternion.identity,target.rotation,3/60f).eulerAngles.y,p.transform.eulerAngles.y,2);
		// The body moves 5/60 of the way from 0 toward the bodypoint's -6, giving -0.5.
		Assert.Equal(-0.5f,p.plane_body.localPosition.y,3);
	}
	
	[Fact]
	public void control_surfaces_follow_keys_stick_and_tilt()
	{
		frames(1,"Vertical=1");
		// The tail eases toward -20 degrees at 4 per second. One frame gives -1.333, which Unity
		// reports as 358.667.
		Assert.Equal(360-20*4/60f,p.leftempennage.localEulerAngles.x,2);
		Assert.Equal(360-20*4/60f,p.rightempennage.localEulerAngles.x,2);
		
		frames(1,"stick=1,0.05");
		// The blanks deflect in opposite directions toward ±25 degrees, again 4/60 of the way in
		// one frame.
		Assert.Equal(360-25*4/60f,p.leftblank.localEulerAngles.x,2);
		Assert.Equal(25*4/60f,p.rightblank.localEulerAngles.x,2);
		float pitch=p.leftempennage.localEulerAngles.x;
		// The stick's small y of 0.05 lets the tail ease back, so its angle rises above the
		// one-frame value from Vertical=1.
		Assert.True(pitch>360-20*4/60f);
		
		// Gravity control reads tilt instead. A tilt x of 1 pitches the tail further, which gives
		// a smaller reported angle.
		GlobalInf.PlaneCtrlType=CtrlType.gravity;
		frames(1,"tilt=1,0");
		Assert.True(p.leftempennage.localEulerAngles.x<pitch);
	}
	
	[Fact]
	public void aim_marker_shows_only_with_the_camera_behind()
	{
		Transform aim=UIController.instance.playeraim;
		frames(1);
		Assert.True(aim.gameObject.active);
		// The marker sits at the screen projection of the point 180 units ahead of the body.
		near(p.mainCam.WorldToScreenPoint(p.plane_body.position+p.plane_body.forward*180),aim.localPosition);
		
		// A camera placed in front of the jet at z 30 hides the marker. Holding "ground" hides it
		// even with the camera back behind.
		p.mainCam.transform.localPosition=new Vector3(0,5,30);
		frames(1);
		Assert.False(aim.gameObject.active);
		p.mainCam.transform.localPosition=new Vector3(0,5,-20);
		frames(1,"ground");
		Assert.False(aim.gameObject.active);
	}
	
	[Fact]
	public void machine_gun_alternates_muzzles_and_stops_on_release()
	{
		AIController ai=enemy(0,600,500);
		// The first shot leaves the right muzzle, 15 units ahead, and targets the only enemy in
		// front. It carries the first-run damage of 40.
		frames(1,"J");
		bulletmove bullet=bulletpool.instance.bullets[0];
		Assert.True(p.left_fire.gameObject.active&&p.right_fire.gameObject.active);
		near(p.right_fire.position+p.right_fire.forward*15,bullet.transform.position);
		Assert.Same(ai,bullet.targetAI);
		Assert.Equal(40,bullet.hurtdamage);
		Assert.Equal(800,bullet.movespeed);
		Assert.True(sound(AudioType.Gun).isPlaying);
		
		// The second frame uses the left muzzle, so shots alternate. shotnum[1] counts both gun
		// shots.
		frames(1,"machinegunFlag");
		near(p.left_fire.position+p.left_fire.forward*15,bulletpool.instance.bullets[1].transform.position);
		Assert.Equal(2,UIController.instance.weaponUIcon.shotnum[1]);
		
		// A frame with no input releases the trigger, so the flames and the gun sound stop.
		frames(1);
		Assert.False(p.left_fire.gameObject.active);
		Assert.False(sound(AudioType.Gun).isPlaying);
	}
	
	[Fact]
	public void multi_missile_takes_the_rail_on_each_target_side()
	{
		AIController left=enemy(-100,600,500);
		AIController right=enemy(100,600,500);
		// One press fires a pair, and each missile leaves the rail on its target's side.
		frames(1,"guidedmissileFlag");
		var duo=missilepool.instance.missiles_duo;
		near(p.left_missile.position,duo[0].transform.position);
		Assert.Same(left,duo[0].targetAI);
		near(p.right_missile.position,duo[1].transform.position);
		Assert.Same(right,duo[1].targetAI);
		
		// With no enemies, the rails alternate, right and then left, and the missiles have no
		// target.
		AIPool.instance.ailist.Clear();
		// The empty frames release the key between presses, because a held key fires only once.
		frames(1);
		frames(1,"guidedmissileFlag");
		near(p.right_missile.position,duo[2].transform.position);
		Assert.Null(duo[2].targetAI);
		frames(1);
		frames(1,"guidedmissileFlag");
		near(p.left_missile.position,duo[3].transform.position);
	}
	
	[Fact]
	public void multi_missile_fires_once_a_press_while_stock_lasts()
	{
		enemy(0,600,500);
		// Two held frames count as one press: one active missile, and stock drops from 8 to 7.
		frames(2,"guidedmissileFlag");
		Assert.Single(missilepool.instance.missiles_duo,m=>m.gameObject.active);
		Assert.Equal(7,UIController.instance.weaponUIcon.cur_missile);
		
		// With stock at zero, a fresh press fires nothing, and only the earlier missile stays
		// active.
		UIController.instance.weaponUIcon.cur_missile=0;
		frames(1);
		frames(1,"guidedmissileFlag");
		Assert.Single(missilepool.instance.missiles_duo,m=>m.gameObject.active);
	}
	
	[Fact]
	public void guided_missile_locks_missileCurAi_on_the_gun_side()
	{
		AIController ai=enemy(0,600,500);
		// The gun frame sets the lock target first, so the single missile takes missileCurAi.
		frames(1,"J");
		frames(1,"singlemissileFlag");
		missilemove missile=missilepool.instance.missiles[0];
		near(p.left_missile.position,missile.transform.position);
		Assert.Same(ai,missile.targetAI);
		Assert.Equal(620,missile.hurtdamage);
		Assert.Equal(300,missile.movespeed);
		
		// Holding the flag into another frame fires no second missile. shotnum[3] stays at 1.
		frames(1,"singlemissileFlag");
		Assert.Single(missilepool.instance.missiles,m=>m.gameObject.active);
		Assert.Equal(1,UIController.instance.weaponUIcon.shotnum[3]);
	}
	
	[Fact]
	public void acceleration_drives_smoke_flames_fov_and_pitch()
	{
		// The speed effect hangs from the main camera, so it moves with the view.
		Assert.Same(p.mainCam.transform,p.speedeffect.transform.parent);
		PlaneMoveController.instance.speed=150;
		// Boosts for 30 frames at speed 150.
		frames(30,"Z");
		Assert.True(p.speedsmoke.active);
		float jet=p.left_jet.localScale.z;
		Assert.True(jet>1);
		Assert.Equal(jet,p.right_jet.localScale.z);
		float fov=p.mainCam.fieldOfView;
		Assert.True(fov>60);
		Assert.Equal(fov,p.nearCam.fieldOfView);
		Assert.True(p.speedeffect.transform.localPosition.z>0);
		float pitch=AudioController.instance.engine.pitch;
		Assert.True(pitch>1);
		
		// After release, FOV and engine pitch ease back while the smoke stays on at speed 150.
		frames(30);
		Assert.True(p.speedsmoke.active);
		Assert.True(p.mainCam.fieldOfView<fov);
		Assert.True(AudioController.instance.engine.pitch<pitch);
		
		// At speed 100 the smoke turns off and both jets shrink by the same amount.
		PlaneMoveController.instance.speed=100;
		frames(60);
		Assert.False(p.speedsmoke.active);
		Assert.True(p.left_jet.localScale.z<jet);
		Assert.Equal(p.left_jet.localScale.z,p.right_jet.localScale.z);
	}
	
	[Fact]
	public void damage_counts_down_and_the_lethal_hit_kills_once()
	{
		GlobalInf.gamefirst=false;
		AIController ai=enemy(0,600,500);
		// Damage of 300 at an armour argument of 30 is taken in full, leaving 700 HP, so the bar
		// scale is 0.7.
		p.getdamage(300,30,0,true);
		Assert.Equal(700,p.PlayerHealth.CurrentHP);
		Assert.True(sound(AudioType.BulletHit).isPlaying);
		Assert.Equal(0.7f,UIController.instance.hpbar.localScale.x,3);
		Assert.True(UIController.instance.shakeui.isshake);
		
		// HP falls to 200, which brings out the low-HP smoke under effectpoint. With the flag
		// false, the missile-hit sound plays.
		p.getdamage(500,30,0,false);
		Effectobj smoke=p.lowhpsmoke;
		Assert.True(smoke.gameObject.active);
		Assert.Same(p.effectpoint,smoke.transform.parent);
		Assert.True(sound(AudioType.MissileHit).isPlaying);
		// A further hit keeps the same smoke object rather than taking another.
		p.getdamage(100,30,0,false);
		Assert.Same(smoke,p.lowhpsmoke);
		
		// This hit brings HP to 0. The death is counted, the enemy gets the plane kill, and the
		// relive UI opens.
		p.getdamage(100,30,0,true);
		Assert.True(p.isdied);
		Assert.Equal(1,p.fightinfo.diednum);
		Assert.Equal(1,ai.fightinfo.killnum_plane);
		Assert.True(GameUIController.instance.reliveui.active);
		Assert.True(p.cam_move.isdied);
		Assert.Same(p.effectpoint,p.explosionobj.transform.parent);
		near(Vector3.zero,p.explosionobj.transform.localPosition);
		Assert.True(sound(AudioType.playerExplosion).isPlaying);
		// Damage after death adds no second death.
		p.getdamage(100,30,0,true);
		Assert.Equal(1,p.fightinfo.diednum);
		
		// After respawn, damage is ignored while gameover is set.
		p.Reset_posrot();
		GlobalInf.gameover=true;
		p.getdamage(100,30,0,true);
		Assert.Equal(1000,p.PlayerHealth.CurrentHP);
	}
	
	[Fact]
	public void health_armour_rule_and_lethal_answer()
	{
		HealthController health=p.PlayerHealth;
		// Damage of 100 at argument 30 removes 100 HP, and at argument 15 it removes 50. Only the
		// hit that reaches 0 returns true.
		Assert.False(health.getDamage(100,30));
		Assert.Equal(900,health.CurrentHP);
		Assert.False(health.getDamage(100,15));
		Assert.Equal(850,health.CurrentHP);
		Assert.True(health.getDamage(5000,30));
		Assert.Equal(0,health.CurrentHP);
		// HP is already 0, so another hit returns false and the death is not reported twice.
		Assert.False(health.getDamage(5000,30));
	}
	
	[Fact]
	public void death_sequence_falls_then_hides_after_four_seconds()
	{
		kill();
		Effectobj explosion=p.explosionobj;
		Vector3 body=p.plane_body.localPosition;
		// After 120 frames (2 s) the body has moved forward and down but is still shown.
		frames(120);
		Assert.True(p.plane_body.localPosition.z>body.z&&p.plane_body.localPosition.y<body.y);
		Assert.True(p.plane_body.gameObject.active);
		
		// 250 frames in total passes 240 (4 s). The body is then hidden and the explosion is back
		// under the pool.
		frames(130);
		Assert.False(p.plane_body.gameObject.active);
		Assert.Null(p.explosionobj);
		Assert.False(explosion.gameObject.active);
		Assert.Same(EffectPool.instance.transform,explosion.transform.parent);
	}
	
	[Fact]
	public void respawn_undoes_the_death()
	{
		kill();
		frames(10);
		Effectobj explosion=p.explosionobj;
		// Respawn returns the effects to the pool, restores HP, the camera and the position, and
		// puts the body back on its bodypoint.
		p.Reset_posrot();
		Assert.False(p.isdied);
		Assert.Null(p.explosionobj);
		Assert.Null(p.lowhpsmoke);
		Assert.Same(EffectPool.instance.transform,explosion.transform.parent);
		Assert.Equal(1000,p.PlayerHealth.CurrentHP);
		Assert.Equal(1,UIController.instance.hpbar.localScale.x);
		Assert.True(p.plane_body.gameObject.active);
		Assert.False(p.cam_move.isdied);
		near(new Vector3(0,5,-20),p.mainCam.transform.localPosition);
		Assert.False(UIController.instance.shakeui.isshake);
		near(new Vector3(0,600,0),PlaneMoveController.instance.transform.position);
		near(p.bodypoint.localPosition,p.plane_body.localPosition);
	}
	
	[Fact]
	public void kill_statistics_count_by_kind_and_keep_the_streak()
	{
		// Makes one call for each kind with both indices at -1, plus one extra aiplane call. That
		// yields player totals of 2 planes, 1 ship and 5 buildings.
		foreach(AI_TYPE type in Enum.GetValues<AI_TYPE>())
		{
			AIPool.instance.check_fightinfo(type,-1,-1);
		}
		AIPool.instance.check_fightinfo(AI_TYPE.aiplane,-1,-1);
		planefightinfo info=p.GetPlayerFightinfo();
		Assert.Equal(-1,info.planeindex);
		Assert.Equal(2,info.selfinfo.killnum_plane);
		Assert.Equal(1,info.selfinfo.killnum_ship);
		Assert.Equal(5,info.selfinfo.killnum_build);
		// A kill streak of 2 is still held after the player's death.
		kill();
		Assert.Equal(2,p.contikill);
	}
	
	[Fact]
	public void ai_pool_picks_targets_and_credits_kills()
	{
		// The far enemy is beyond the 2000 fight distance and the other is behind, so the target
		// list keeps only the two in range ahead, nearest first.
		AIController far=enemy(0,600,2500);
		AIController behind=enemy(0,600,-100);
		AIController nearest=enemy(50,600,300);
		AIController next=enemy(0,600,800);
		frames(1);
		Assert.Equal(new[]{nearest,next},p.curAIList);
		Assert.Same(nearest,p.curAI);
		Assert.Same(nearest,p.missileCurAi);
		
		// The indices follow spawn order: index 1 (behind) gets the ship kill and index 0 (far)
		// gets the death.
		AIPool.instance.check_fightinfo(AI_TYPE.aiship,1,0);
		Assert.Equal(1,behind.fightinfo.killnum_ship);
		Assert.Equal(1,far.fightinfo.diednum);
		// Index -2 credits no one, not even the player.
		AIPool.instance.check_fightinfo(AI_TYPE.aibunker,-2,-1);
		Assert.Equal(0,p.fightinfo.killnum_build);
		
		AIPool.instance.ailist.Clear();
		frames(1);
		// An empty pool leaves no current target.
		Assert.Null(p.curAI);
	}
	
	[Fact]
	public void decoy_and_missile_warning_track_the_locks()
	{
		missilemove first=missilepool.instance.missiles[0];
		missilemove second=missilepool.instance.missiles[1];
		// With two locks added, the warning stays while either one remains.
		p.addaimMissile(first);
		p.addaimMissile(second);
		UIController.instance.planeisaim(true);
		first.ishaveaim=true;
		p.decaimMissile(first);
		Assert.False(first.ishaveaim);
		Assert.True(UIController.instance.aimwarning.active);
		p.decaimMissile(second);
		Assert.False(UIController.instance.aimwarning.active);
		
		// Firing decoys clears every lock and frees the missile's target. It also shows a decoy
		// and counts shotnum[4].
		p.addaimMissile(first);
		first.targetTra=p.plane_body;
		first.ishaveaim=true;
		p.youdaodanfire();
		Assert.Empty(p.curMissileAimlist);
		Assert.Null(first.targetTra);
		Assert.False(first.ishaveaim);
		Assert.True(p.youdaodan_point.children.Single().gameObject.active);
		Assert.Equal(1,UIController.instance.weaponUIcon.shotnum[4]);
	}
	
	[Fact]
	public void lead_aim_meets_the_plane()
	{
		Vector3 from=p.plane_body.position+new Vector3(300,50,-200);
		Vector3 aim=p.playerAim(from,800);
		Assert.True(aim.z>p.plane_body.position.z+1);
		// Times match: the plane covers its distance at speed 100 in the same time a shot at 800
		// covers its own.
		Assert.Equal((aim-p.plane_body.position).magnitude/100,(aim-from).magnitude/800,3);
		
		// At almost no plane speed the aim point is the plane itself.
		PlaneMoveController.instance.speed=0.5f;
		near(p.plane_body.position,p.playerAim(from,800));
	}
	
	[Fact]
	public void lead_aim_without_a_solution_returns_the_plane()
	{
		Vector3 body=p.plane_body.position;
		// A shot at 50 cannot catch the plane from the side or from behind, so the plane's
		// position comes back and isaim is false.
		near(body,p.playerAim(body+new Vector3(300,0,0),50));
		Assert.False(p.isaim);
		near(body,p.playerAim(body+new Vector3(0,0,-300),50));
		Assert.False(p.isaim);
	}
	
	[Fact]
	public void crash_kills_with_the_explosion_behind_and_pulls_the_camera()
	{
		AIController ai=enemy(0,600,500);
		Vector3 crashpoint=p.transform.position-p.transform.forward*10;
		// A crash zeroes HP and places the explosion 10 units behind the jet. No enemy is
		// credited, and the camera is not put in its death mode.
		p.crashcollision();
		Assert.True(p.isdied);
		Assert.Equal(0,p.PlayerHealth.CurrentHP);
		near(crashpoint,p.explosionobj.transform.position);
		Assert.False(p.cam_move.isdied);
		Assert.Equal(0,ai.fightinfo.killnum_plane);
		
		Vector3 body=p.plane_body.localPosition;
		frames(10);
		// The camera pulls back past -20 while the body stays put.
		Assert.True(p.mainCam.transform.localPosition.z<-20);
		near(body,p.plane_body.localPosition);
	}
	
	[Fact]
	public void empty_pools_skip_shots_and_effects()
	{
		foreach(bulletmove bullet in bulletpool.instance.bullets)
		{
			// Every pooled bullet and missile is set active so none is free. A fire frame then
			// counts no shots.
			bullet.gameObject.SetActiveRecursively(true);
		}
		foreach(missilemove missile in missilepool.instance.missiles)
		{
			missile.gameObject.SetActiveRecursively(true);
		}
		frames(1,"J","singlemissileFlag");
		Assert.Equal(0,UIController.instance.weaponUIcon.shotnum[1]+UIController.instance.weaponUIcon.shotnum[3]);
		
		// Each call hands out one effect. The empty loop runs until both kinds return null.
		while(EffectPool.instance.GetEffectObj(EFFECTTYPE.lowhpsmoke)!=null||EffectPool.instance.GetEffectObj(EFFECTTYPE.diedexplosion)!=null)
		{
		}
		// Death still happens with no effects available.
		kill();
		Assert.True(p.isdied);
		Assert.Null(p.lowhpsmoke);
		Assert.Null(p.explosionobj);
	}
	
	[Fact]
	public void forward_point_and_hp_percent()
	{
		p.transform.rotation=Quaternion.Euler(-30,90,0);
		// The expected offset for this rotation.
		near(p.transform.position+new Vector3(1500,400,300),p.GetForwardpos());
		// Index -2 credits no one. 300 damage out of 1000 HP gives 0.7.
		p.getdamage(300,30,-2,false);
		Assert.Equal(0.7f,p.GetHPpercent(),3);
	}
	
	[Fact]
	public void destroy_clears_the_instance()
	{
		// The OnDestroy message clears the static instance.
		p.gameObject.SendMessage("OnDestroy");
		Assert.Null(plane_smothfollow.instance);
	}
}

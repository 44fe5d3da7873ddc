/*
 * Gives an object a floating health bar and death effects. init loads the bar prefab, parents it
 * half the sprite height above the object, and keeps the UI_HealthBar of its first child, hidden
 * at first. onDamage copies the current health into the bar and spawns a hit effect for negative
 * values. dead plays the death clip, flags the animator, lets physics take the body, and drops
 * money and Strels through ObjectGenerator before the base death runs and the bar component is
 * destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using utils;
using game_utils;

namespace game_utils
{
	public class UI_HeadlthObject : healthObject {
		public static  String PERFAB_NAME = "ui\\UI_HeadlthObject";
		public AudioClip deathClip;

		protected int countMoney;
		protected int countStrels;

		protected Animator animator; 
		protected Rigidbody2D rb2D;
		protected TranslatedKinematik translatedKinematik;
		protected UI_HealthBar uiHeahthBar;


		public override void onDamage(int val){
			// With no bar (init not run, or the prefab failed to load), damage changes nothing on
			// screen.
			if(uiHeahthBar==null) return;

			// The bar is shown only once health drops below maximum.
			if(getHealth()<getMaxHealth())
				uiHeahthBar.enabled = true;

			uiHeahthBar.hp = getHealth();

			// Only negative values (damage) spawn the hit effect. It is parented so it moves with
			// the object.
			if(val<0){
				GameObject effect = Instantiate(Resources.Load("fx\\Shoot Hits 09"), transform.position, Quaternion.identity) as GameObject;
				effect.transform.parent = transform;	
			}
		}

		override protected void dead(){
			if(deathClip!=null)
				playSound(deathClip,false);

			if(animator!=null)
				animator.SetBool("isDead",true);

			if(rb2D!=null)
				rb2D.bodyType = RigidbodyType2D.Dynamic;

			if(translatedKinematik!=null)
				translatedKinematik.enabled = false;
			

			ObjectGenerator.createMoney(transform.position,countMoney);
			ObjectGenerator.createStrels(transform.position,countStrels);

			countMoney = 0;

			base.dead();

			Destroy(uiHeahthBar);

		}


		override public void init(){
			base.init();


			var resource = Resources.Load(PERFAB_NAME);

			if (resource == null) {
				Debug.LogError ("Resource \"" + PERFAB_NAME + "\" not loaded");
				return;
			} 
			GameObject go_ui = Instantiate(resource, transform.position, Quaternion.identity) as GameObject;

			// The sprite size in pixels divided by pixels per unit gives world units. For example,
			// 64 px at 32 ppu is 2 units, so the bar is lifted 1 unit above the pivot.
			Vector2 size = GetComponent<SpriteRenderer>().sprite.rect.size;
			Vector2 sizeW = size/GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;

			go_ui.transform.parent = transform; 
			go_ui.transform.position = new Vector3(go_ui.transform.position.x,go_ui.transform.position.y + sizeW.y/2,go_ui.transform.position.z);

			GameObject bar = go_ui.transform.GetChild(0).gameObject;

			if(bar==null){
				Debug.LogError("Not child by perfab " + PERFAB_NAME);
			}

			uiHeahthBar = bar.GetComponent<UI_HealthBar>();

			if(uiHeahthBar==null){
				Debug.LogError("Not fing component [UI_HealthBar] by " + bar.name);
			}

			// The bar is split into one part per point of maximum health.
			uiHeahthBar.countPart = getMaxHealth();
			uiHeahthBar.hp = getHealth();

			// The bar starts hidden. onDamage enables it once health is below maximum.
			uiHeahthBar.enabled = false;

		}


	}
}

/*
 * Animates one actor's UI Image. A UniRx timer set up in Start steps the idle sprites back and
 * forth while the object is active and isIdling is true. DOTween fades and punches handle showing,
 * hiding, shaking and scaling, and each first completes the transform's running tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ActorImgCtrl : MonoBehaviour {
	public Image actorSpr;

	[Header( "sprite" )]
	public List<Sprite> idle;

	private int idleIndex;
	private float idleTimer;
	private Coroutine cAnimSpr;

	[Header( "idle" )]
	[Range( 0.02f, 0.5f )]
	public float idleSpd = 0.2f;

	bool isIdling = true;
	int idleDir = 1;

	void Start()
	{
		// The interval is read once here, so changing idleSpd later keeps the old tick rate. AddTo
		// ends the subscription when the game object is destroyed.
		Observable
			.Interval( TimeSpan.FromSeconds( idleSpd ) )
			.Where( _ => gameObject.activeInHierarchy && isIdling )
			.Subscribe( _ =>
			{
				tSetIdleSpr();
			} ).AddTo( gameObject );

		// Random starting frame, so actors with the same sprites do not idle in step.
		idleIndex = UnityEngine.Random.Range( 0, idle.Count );
	}

	public void OnEnable()
	{
		// Reset here because hideActor clears isIdling before it deactivates the object.
		isIdling = true;
	}

	public void setSpr( List<Sprite> idle )
	{
		// Refills the serialized list in place. idleIndex is kept, and tSetIdleSpr folds it back
		// if it now lies past the end.
		this.idle.Clear();
		this.idle.AddRange( idle );

		actorSpr.sprite = idle[0];
		actorSpr.SetNativeSize();
	}

	public void showActor()
	{
		// Finishes any running tween first so a fade or punch in progress cannot leave the sprite
		// half-faded or offset, or hide the actor afterwards.
		actorSpr.transform.DOComplete();
		actorSpr.DOComplete();
		gameObject.SetActive( true );

		isIdling = true;
	}

	public void hideActor()
	{
		actorSpr.transform.DOComplete();
		// Idle stops and the object deactivates only when the 0.4 s fade ends. The colour then
		// returns to opaque white so the next showActor is visible.
		actorSpr.DOFade( 0f, 0.4f ).OnComplete( () =>
		{
			isIdling = false;

			gameObject.SetActive( false );
			actorSpr.color = Color.white;
		} );
	}

	public void startIdle()
	{
		isIdling = true;
	}

	public void stopIdle()
	{
		isIdling = false;
		actorSpr.sprite = idle[0];
	}

	public void atkAnim( float duration = 0.4f )
	{
		scaleActor( duration );
	}

	public void hitAnim( float duration = 0.4f )
	{
	}

	/// <summary>
	/// 이미지로 제작된 동작들의 애니메이션들 (공격, 피격, 시전 등).
	/// </summary>
	private IEnumerator animSprAsync( List<Sprite> spr, float interval )
	{
		isIdling = false;
		for( int i = 0; i < spr.Count; i++ )
		{
			tSetSpr( spr[i] );
			yield return new WaitForSeconds( interval );
		}

		yield return null;

		isIdling = true;
	}

	public void shakeActor()
	{
		actorSpr.transform.DOComplete();
		actorSpr.transform.DOPunchPosition( Vector3.right * 5f, 0.4f, 10, 1f ).OnComplete( () =>
		{
			actorSpr.GetComponentInChildren<RectTransform>().anchoredPosition = Vector3.zero;
		} );
	}

	public void scaleActor( float duration )
	{
		actorSpr.transform.DOComplete();
		actorSpr.transform.DOPunchScale( Vector3.one * 0.8f, duration, 1 ).OnComplete( () =>
		{
			actorSpr.GetComponentInChildren<RectTransform>().localScale = Vector3.one;
		} );
	}

	private void tSetSpr( Sprite spr )
	{
		actorSpr.sprite = spr;
	}

	/// <summary>
	/// 0->idleLength->0->idleLength.
	/// </summary>
	private void tSetIdleSpr()
	{
		// Ping-pong with 4 sprites: frames 0,1,2,3 show, then index 4 becomes 2 heading down
		// (2,1,0), then -1 becomes 1 heading up. With one sprite, both branches land on 0.
		if( idleIndex >= idle.Count )
		{
			idleIndex = Mathf.Max( idle.Count - 2, 0 );
			idleDir = -idleDir;
		}
		else if( idleIndex < 0 )
		{
			idleIndex = Mathf.Min( 1, idle.Count - 1 );
			idleDir = -idleDir;
		}

		actorSpr.sprite = idle[idleIndex];

		idleIndex += idleDir;
	}
}

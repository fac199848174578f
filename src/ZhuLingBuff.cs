/*
 * Go plays a three-stage effect: emission rises from 0 to ParticleNum over Time2, the object then
 * moves to local Y EndPos over Time, emission falls back to 0 over Time3, and Reset hides it at
 * StartPos.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class ZhuLingBuff : MonoBehaviour
{
	public Vector3 StartPos;
	public float EndPos;
	public float Time;
	public float Time2;
	public float Time3;
	public ParticleSystem Particle;
	public int ParticleNum=150;
	void Reset()
	{
		gameObject.SetActive(false);
		Particle.Stop();
		Particle.Clear();
		gameObject.transform.localPosition = StartPos;
	}

	public void Go()
	{
		gameObject.SetActive(true);
		// Replaces the inspector-set Particle with this object's own particle system on each run.
		Particle=particleSystem;
		// LeanTween.cancel stops only the tweens running on this object.
		LeanTween.cancel(gameObject);
		Particle.Stop();
		Particle.Clear();
		gameObject.transform.localPosition = StartPos;
		Particle.Play();
		LeanTween.value(gameObject,TweenNum,0,ParticleNum,Time2).setOnComplete(y=>
           {
				LeanTween.moveLocalY(gameObject,EndPos,Time).setOnComplete(x=>
			     {
					LeanTween.value(gameObject,TweenNum,ParticleNum,0,Time3).setOnComplete(z=>
				  	{
						Reset();
					});
				  });
		   });
	}
	private void TweenNum(float value)
	{
		// The tweened float is truncated to a whole emission rate.
		Particle.emissionRate=(int)value;
	}
}

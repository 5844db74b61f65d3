/*
 * Calls Emit once on every particle emitter in the inspector-assigned list, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecondPoofEffect : MonoBehaviour
{
	public List<ParticleEmitter> emittersList ;

	public SecondPoofEffect ()
	{
	}
	
	public void emitFromAllOnce()
	{
		int i = 0;
		for(i=0; i<emittersList.Count; i++)
		{
			ParticleEmitter pe = emittersList[i];
			pe.Emit();
		}
	}
}

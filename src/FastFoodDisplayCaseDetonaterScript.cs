/*
 * After detonateDelay seconds, the detonation is passed to the linked display case's
 * DetonateAction rather than handled here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FastFoodDisplayCaseDetonaterScript : DetonatableObjectScript
{
	public FastFoodDisplayCaseScript caseScript;
    protected override IEnumerator DetonateWithDelayIEnum()
    {
        yield return new WaitForSeconds(detonateDelay);
        caseScript.DetonateAction();
    }
}

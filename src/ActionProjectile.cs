/*
 * Static battle actions that animate effects between an acting tile or unit and a target. Each
 * method is called again while it returns false and reports completion with true, keeping its
 * progress in the CCActionSequence it is handed (effectObj, substep, valueFloat, valueFloat2).
 * ShootProjectileToTarget builds one projectile on its first call, then hands it to an ActionMove
 * routine each call until that routine reports arrival. DrawLineBetweenActorAndTarget runs a timed
 * flash through substeps: a colored line, a brief wider white pulse, then a fade, before
 * destroying the line.
 */
using UnityEngine;

public class ActionProjectile : MonoBehaviour
{
    public enum MovementType {Linear, Parabolic, Sin}

    public static bool ShootProjectileToTarget(CCActionSequence actionSequence, CSAction currentAction, MetaManagerBattleScene data, float speed, bool reverse, MovementType movementType)
    {
        // Returning true ends the step rather than stalling the sequence.
        if (actionSequence.actingTile == null || actionSequence.targetTile == null)
        {
            ManagerDebug.RecordError($"Missing an actor or target (MoveActorToTarget)!");
            return true;
        }

        // reverse swaps the ends so the projectile flies from target to actor; both ends are
        // re-read from the tiles on every call.
        Vector3 startPosition = reverse ? actionSequence.targetTile.transform.position : actionSequence.actingTile.transform.position;
        Vector3 targetPosition = reverse ? actionSequence.actingTile.transform.position : actionSequence.targetTile.transform.position;

        // Create the projectile
        if (actionSequence.effectObj == null)
        {
            Vector3 direction = targetPosition - startPosition;
            direction.Normalize();
            // Rotates around Z to face the flight direction: a direction of (0, 1) gives Atan2 =
            // 90 degrees, so the projectile points up.
            Quaternion rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            GameObject prefabProjectile = Resources.Load("Prefabs/Projectile") as GameObject;
            GameObject projectile = Instantiate(prefabProjectile, startPosition, rotation);
            projectile.transform.SetParent(data.managerGameScene.projectileHolder.transform);

            ControllerProjectile controllerProjectile = projectile.GetComponent<ControllerProjectile>();
            // An animated projectile takes a sprite list and a static one a single sprite, both
            // with the action's spriteType.
            if (currentAction.animateProjectile)
            {
                controllerProjectile.SetSprites(currentAction.projectileSprites, currentAction.spriteType);
            }
            else
            {
                controllerProjectile.SetSprite(currentAction.projectileSprite, currentAction.spriteType);
            }
            
            if (currentAction.useTrail)
            {
                controllerProjectile.trailRenderer.enabled = true;
                controllerProjectile.trailRenderer.startColor = currentAction.trailColor;
                // The trail fades from the action's color to transparent at its tail.
                controllerProjectile.trailRenderer.endColor = Color.clear;
            }
            else
            {
                controllerProjectile.trailRenderer.enabled = false;
            }

            if (currentAction.useParticles)
            {
                controllerProjectile.particles.gameObject.SetActive(true);
                var main = controllerProjectile.particles.main;
                main.startColor = currentAction.particleColor;
            }
            else
            {
                controllerProjectile.particles.gameObject.SetActive(false);
            }

            if (currentAction.useLight)
            {
                controllerProjectile.lightPoint.gameObject.SetActive(true);
                controllerProjectile.lightPoint.color = currentAction.lightColor;
            }
            else
            {
                controllerProjectile.lightPoint.gameObject.SetActive(false);
            }
            
            // Stored so that later calls move this same object instead of creating a new one.
            actionSequence.effectObj = projectile;
        }
        
        switch (movementType)
        {
            case MovementType.Linear:
                // Each ActionMove routine returns true once the projectile has arrived; only then
                // is the projectile handed off for timed destruction and the step reported done.
                if (ActionMove.MoveActor(actionSequence.effectObj, targetPosition, speed))
                {
                    DisableProjectile(actionSequence.effectObj.GetComponent<ControllerProjectile>());
                    return true;
                }
                break;
            case MovementType.Parabolic:
                // The parabola uses a fixed 0.25 height argument and gets the start point so it
                // can trace the arc from the launch position.
                if (ActionMove.MoveActorParabola(actionSequence, actionSequence.effectObj, 0.25f, startPosition, targetPosition, speed))
                {
                    DisableProjectile(actionSequence.effectObj.GetComponent<ControllerProjectile>());
                    return true;
                }
                break;
            case MovementType.Sin:
                if (ActionMove.MoveActorSin(actionSequence, actionSequence.effectObj, startPosition, targetPosition, speed))
                {
                    DisableProjectile(actionSequence.effectObj.GetComponent<ControllerProjectile>());
                    return true;
                }
                break;
            default:
                ManagerDebug.RecordError($"Projectile movement type {movementType} hasn't been integrated!");
                break;
        }

        return false;
    }

    public static bool DrawLineBetweenActorAndTarget(CCActionSequence actionSequence, CSAction currentAction, MetaManagerBattleScene data)
    {
        if (actionSequence.actingUnit == null)
        {
            ManagerDebug.RecordError($"Missing an actor (DrawLineBetweenActorAndTarget)!");
            return true;
        }

        if (actionSequence.targetUnit == null)
        {
            ManagerDebug.RecordError($"Missing a target (DrawLineBetweenActorAndTarget)!");
            return true;
        }

        // Assigned separately in each substep because the renderer is looked up from effectObj
        // rather than cached.
        LineRenderer lineRenderer;

        Color targetColor = currentAction.lineRendererColor;

        // valueFloat serves as a countdown between substeps; while it is positive the call only
        // spends the frame's time and leaves substep alone, so a positive value left on the
        // sequence delays the first substep too.
        if (actionSequence.valueFloat > 0)
        {
            actionSequence.valueFloat -= Time.deltaTime;
            return false;
        }

        switch (actionSequence.substep)
        {
            // Creates the line between the two unit positions in the action's color at base width,
            // then holds it for 0.05 s.
            case 0:
                GameObject prefabLineRenderer = Resources.Load("Prefabs/LineRenderer") as GameObject;
                actionSequence.effectObj = Instantiate(prefabLineRenderer);
                lineRenderer = actionSequence.effectObj.GetComponent<LineRenderer>();
                Vector3 startPosition = actionSequence.actingUnit.gameObject.transform.position;
                Vector3 endPosition = actionSequence.targetUnit.gameObject.transform.position;
                lineRenderer.SetPosition(0, startPosition);
                lineRenderer.SetPosition(1, endPosition);
                SetLineRenderer(targetColor, 0.04666f, 1, lineRenderer);
                actionSequence.valueFloat = 0.05f;
                actionSequence.substep++;
                break;
            // A brief flash: white at twice the width for 0.05 s, and valueFloat2 is primed at 1
            // as the fade factor for the next substep.
            case 1:
                SetLineRenderer(Color.white, 0.04666f * 2, 1, actionSequence.effectObj.GetComponent<LineRenderer>());
                actionSequence.valueFloat = 0.05f;
                actionSequence.valueFloat2 = 1;
                actionSequence.substep++;
                break;
            case 2:
                
                // Width and color brightness both scale with valueFloat2, which drops by 2 per
                // second, so going from 1 to below 0.1 takes about 0.45 s.
                SetLineRenderer(targetColor, 0.04666f * actionSequence.valueFloat2, actionSequence.valueFloat2, actionSequence.effectObj.GetComponent<LineRenderer>());
                actionSequence.valueFloat2 -= Time.deltaTime * 2;
                if (actionSequence.valueFloat2 < 0.1f)
                {
                    actionSequence.substep++;
                }
                break;
            default:
                // The line is destroyed here, in the call that reports the step finished.
                Destroy(actionSequence.effectObj);
                return true;
        }

        return false;
    }

    static void SetLineRenderer(Color color, float width, float colorIntensity, LineRenderer lineRenderer)
    {
        // Only RGB is scaled and alpha is kept; an intensity of 0.5 turns (1, 0.4, 0) into (0.5,
        // 0.2, 0).
        color = new Color(colorIntensity * color.r, colorIntensity * color.g, colorIntensity * color.b, color.a);
        lineRenderer.endColor = color;
        lineRenderer.startColor = color;
        lineRenderer.endWidth = width;
        lineRenderer.startWidth = width;
    }

    static void DisableProjectile(ControllerProjectile controllerProjectile)
    {
        controllerProjectile.DestroyAfterTime();
    }
}

using UnityEngine;
 
/// <summary>
/// Jitters the transform around the position recorded on enable, then snaps back once the time runs
/// out.
/// </summary>
public class CameraShake : MonoBehaviour {
 
    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;
     
    // How long the object should shake for.
    float shakeDuration;
     
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.5f;
    /// <summary>
    /// Caps the falloff factor, so the shake keeps full strength until the last 0.25 s and then
    /// fades out.
    /// </summary>
    float maxShakeMultiplier = 0.25f;
    Vector3 originalPos;
 
    public void Shake(float duration)
    {
      shakeDuration = duration;
    }

    void Awake() {
        if (camTransform == null) {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    /// <summary>
    /// Moving the transform while enabled changes the rest position the shake returns to.
    /// </summary>
    void OnEnable() {
        originalPos = camTransform.localPosition;
    }
     
    void Update()
    {
        if (shakeDuration > 0)
        {
            // Example: shakeAmount 0.5 with 1 s left gives offsets up to 0.125; with 0.1 s left,
            // up to 0.05.
            camTransform.localPosition = (originalPos + Random.insideUnitSphere * shakeAmount * Mathf.Min(shakeDuration, maxShakeMultiplier));
            
            shakeDuration -= Time.deltaTime;
        }
        else
        {
            camTransform.localPosition = originalPos;
        }
    }
}

namespace Runner.Media {
  using System.Collections;
  using UnityEngine;

  /// <summary>
  /// <see cref="MonoBehaviour"/> used to tint the whole screen in a particular color.
  /// </summary>
  /// <remarks>
  /// As this is a <see cref="MonoBehaviour"/> it needs to be added to a <see cref="GameObject"/>
  /// so it can work properly. The recommended <see cref="GameObject"/> to add this component would
  /// be the one containing the <see cref="Camera"/> that will be used to show the tint.
  /// </remarks>
  [ExecuteInEditMode]
  public class CameraTinter : MonoBehaviour {
    private static readonly int ID_COLOR = Shader.PropertyToID("_Color");
    private static readonly int ID_ALPHA = Shader.PropertyToID("_Alpha");

    public Material material;

    /// <summary>
    /// Checks whether the tinter is still doing a fade process.
    /// </summary>
    /// <value>True if the tinter is fading in/out, otherwise false.</value>
    public bool IsFading { get; private set; }

    /// <summary>
    /// Allows to change the color used for the tint.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> used for the next tints</param>
    public void SetColor(Color color) {
      material.SetColor(ID_COLOR, color);
    }

    /// <summary>
    /// Shows the color immediately.
    /// </summary>
    public void Show() {
      // Enabling lets OnRenderImage run, since Unity only calls it on enabled components.
      enabled = true;
      // A running fade would overwrite the alpha and disable the tint.
      StopAllCoroutines();
      IsFading = false;

      material.SetFloat(ID_ALPHA, 1);
    }

    /// <summary>
    /// Starts the fade in process that will result in a  complete tinted screen.
    /// </summary>
    /// <param name="duration">The time will take to replace the screen with the tint.</param>
    /// <param name="assertive">Will allow to interrupt any other fading in/out current process. This will terminates the current tint effect.</param>
    /// <returns>A <see cref="Coroutine"/> used for fading in the screen tint.</returns>
    public Coroutine FadeIn(float duration, bool assertive = false) {
      // Throws rather than silently cutting off a running fade.
      if (IsFading && !assertive) {
        throw new System.Exception("The CameraTinter can not be interrupted");
      }

      enabled = true;

      // Stops a fade being interrupted so two coroutines never write alpha together.
      StopAllCoroutines();
      return StartCoroutine(FadingIn(duration));
    }

    /// <summary>
    /// Starts the fade out process that will result in retrieving the non-tinted screen.
    /// </summary>
    /// <param name="duration">The time that will take to retrieve the non-tinted screen.</param>
    /// <param name="assertive">Will allow to interrupt any other fading in/out current process. This will terminates the current tint effect.</param>
    /// <returns>A <see cref="Coroutine"/> used for fading out the screen tint.</returns>
    public Coroutine FadeOut(float duration, bool assertive = false) {
      if (IsFading && !assertive) {
        throw new System.Exception("The CameraTinter can not be interrupted");
      }

      enabled = true;

      StopAllCoroutines();
      return StartCoroutine(FadingOut(duration));
    }

    protected virtual void OnRenderImage(RenderTexture source, RenderTexture destination) {
      Graphics.Blit(source, destination, material);
    }

    private IEnumerator FadingIn(float duration) {
      IsFading = true;

      // Alpha moves by one fixed-step share per physics tick, e.g. fixedDeltaTime 0.02 and
      // duration 1 give 0.02, about 50 ticks. A zero duration gives an infinite step, so the fade
      // ends after one wait.
      float alphaStep = Time.fixedDeltaTime / duration;
      var wait = new WaitForFixedUpdate();

      float alpha = 0;
      while (alpha < 1) {
        material.SetFloat(ID_ALPHA, alpha);

        yield return wait;
        alpha += alphaStep;
      }

      // The loop exits without writing its last value, so the exact end value is set here.
      material.SetFloat(ID_ALPHA, 1);
      // Keeps IsFading true until the final alpha has been rendered.
      yield return new WaitForEndOfFrame();

      IsFading = false;
    }

    private IEnumerator FadingOut(float duration) {
      IsFading = true;

      float alphaStep = Time.fixedDeltaTime / duration;
      var wait = new WaitForFixedUpdate();

      float alpha = 1;
      while (alpha > 0) {
        material.SetFloat(ID_ALPHA, alpha);

        yield return wait;
        alpha -= alphaStep;
      }

      material.SetFloat(ID_ALPHA, 0);
      yield return new WaitForEndOfFrame();

      // Once fully clear, disabling stops OnRenderImage from blitting every frame.
      enabled = false;
      IsFading = false;
    }
  }
}

/*
 * Wraps an Animator-driven menu panel. IsOpen reads and writes the animator's isHidden bool, and
 * Update sets the CanvasGroup's interactable and raycast blocking from that bool every frame, so a
 * hidden menu takes no input.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    /// <summary>
    /// Open is the inverse of the animator's "isHidden" bool.
    /// </summary>
    public bool IsOpen {
        get {
            return !_animator.GetBool("isHidden");
        }
        set {
            _animator.SetBool("isHidden", !value);
        }
    }
    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public void Awake() {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        var rectTransform = GetComponent<RectTransform>();
        // Setting both offsets to zero makes the panel fill its anchor area exactly.
        rectTransform.offsetMax = rectTransform.offsetMin = new Vector2(0, 0);
    }

    public void Update() {
        if (_animator != null && !_animator.GetBool("isHidden")) {
            _canvasGroup.interactable = _canvasGroup.blocksRaycasts = true;
        } else {
            _canvasGroup.interactable = _canvasGroup.blocksRaycasts = false;
        }
    }
}

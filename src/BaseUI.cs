/*
 * Gives UI screens empty Show and Hide hooks that UIManager calls and subclasses override.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
    public virtual void Show()
    {
    }

    public virtual void Hide()
    {
    }
}

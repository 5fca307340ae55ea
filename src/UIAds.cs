/*
 * Declares UIAds, an empty MonoSingleton of its own type.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;
using conf;

public class UIAds : MonoSingleton<UIAds> {
}

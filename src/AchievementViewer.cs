/*
 * Empty component that adds no behaviour beyond MonoBehaviour.
 */
using UnityEngine;

public class AchievementViewer : MonoBehaviour
{
}

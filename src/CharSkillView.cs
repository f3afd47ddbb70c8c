/*
 * Holds inspector references for a skill entry's button, selection frame and label.
 */
using UnityEngine;

public class CharSkillView : MonoBehaviour {
  
  public UIButton skillButton;
  public UISprite selectedFrame;
  public UILabel skillLabel;
}

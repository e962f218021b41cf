using UnityEngine;
using UnityEngine.UI;

public class ForceAspect : MonoBehaviour
{
	void Start ()
	{
		// game이 기본적으로 채우는 비율의 가로, 세로 비율
		// 기본적으로 1.5:1 이다
		float fillratio = 1.5f;

		// 게임이 실행되는 기기의 화면비
		float screenratio = (float)Screen.width / (float)Screen.height;

		// game의 화면의 몇배를 실제 화면에서 채우는지를 계산함
		float usedratio = screenratio / fillratio;

		Camera rendcamera = this.GetComponent<Camera>();
		if(usedratio < 1.0f)
		{
			// 기기의 화면이 예정한 화면비보다 가로가 부족할때의 카메라 설정
			Rect tempsetting = rendcamera.rect;
			tempsetting.width = 1.0f;
			tempsetting.height = usedratio;
			tempsetting.x = 0.0f;
			// Half the unused height goes below, so the 1.5:1 view sits centred vertically.
			tempsetting.y = (1.0f - usedratio) / 2.0f;
			rendcamera.rect = tempsetting;
		}
		else
		{
			// 기기의 화면이 예정한 화면비보다 가로가 넉넉할 때의 카메라 설정
			float fix = 1.0f / usedratio;
			Rect tempsetting = rendcamera.rect;
			tempsetting.width = fix;
			tempsetting.height = 1.0f;
			// On a 16:9 screen, usedratio is about 1.185, so the width is about 0.844 and x is
			// about 0.078, which centres the view.
			tempsetting.x = (1.0f - fix) / 2.0f;
			tempsetting.y = 0.0f;
			rendcamera.rect = tempsetting;
		}
	}
}

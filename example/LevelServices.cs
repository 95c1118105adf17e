// The services a level scene offers beside play, placed by LevelScene.Build: the scene's light, the screenshot share
// (BtnShot with ShotShare, which flashes that light) and the video recording panel (BtnEveryplay opens PanelEveryplay:
// BtnRecord with ButtonRecordBlinking, BtnFaceCam, BtnOpenEveryplay, BtnEditVideo, BtnShareVideo, BtnCloseEveryplay).
using UnityEngine;
using static SceneKit;

public static class LevelServices
{
	public static void Add(Transform canvas)
	{
		Obj("Directional light").AddComponent<Light>();
		Btn("BtnShot", canvas, null, "Share").gameObject.AddComponent<ShotShare>();

		var ep = Obj("EveryplayManager").AddComponent<EveryplayManager>();
		var panel = UI("PanelEveryplay", canvas, false);
		panel.AddComponent<PanelEveryplay>();
		var record = Btn("BtnRecord", panel.transform, () => ep.RecordToggle());
		record.gameObject.AddComponent<ButtonRecordBlinking>();
		var face = Btn("BtnFaceCam", panel.transform, () => ep.FaceCamToggle());
		var open = Btn("BtnOpenEveryplay", panel.transform, () => ep.OpenEveryplay());
		Btn("BtnEditVideo", panel.transform, () => ep.EditVideo());
		var share = Btn("BtnShareVideo", panel.transform, () => ep.ShareVideo());
		Btn("BtnCloseEveryplay", panel.transform, () => panel.SetActive(false));
		Add<EveryplayManager>(ep.gameObject, "startRecordingButton", record, "faceCamToggleButton", face, "openEveryplayButton", open,
			"shareVideoButton", share);
		Btn("BtnEveryplay", canvas, () => panel.SetActive(true), "Video");
	}
}

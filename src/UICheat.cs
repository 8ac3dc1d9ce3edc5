/*
 * Debug panel opened by typing a numeric passcode on a keypad. button builds the code one key at a
 * time and checks it after each press. One code swaps the keypad for the cheat panel, and three
 * others open a mail draft holding saved data on Android or iOS. The cheat panel's buttons then
 * move the hero, set gold, reset an event flag or copy two toggles into global flags.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UICheat : MonoBehaviour
{
	public GameObject pass;
	public GameObject cheat;
	public GameObject data;
	
	/// <summary>
	/// Starts null; in C#, += on a null string gives just the added digit, so the first key press
	/// works without setup.
	/// </summary>
	private string passcode;
	public Text passtext;

	public Text dungeonidtext;
	public Text xtext;
	public Text ytext;
	public Text fb;
	
	public Text eventstr;
	
	public GameObject noupdata;
	public GameObject teamnoinaction;
	
	// Use this for initialization
	void Start()
	{
		// Copies the global flags into the toggles, so the panel opens showing the current state;
		// the two action methods copy them back when a toggle changes.
		noupdata.GetComponent<Toggle>().isOn=gameManager.noupdata;
		teamnoinaction.GetComponent<Toggle>().isOn=gameManager.team_noinaction;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// no is the key's label: "C" clears the code, and any other key is appended while the code is
	/// under 15 characters. At 15, further keys are ignored but the text is still refreshed.
	/// </summary>
	public void button(string no)
	{
		soundManager.playSE("click");
		
		//クリア
		if(no=="C")
		{
			passcode=string.Empty;
		}
		else if(passcode==null || passcode.Length<15)
		{
			//パスコードの末尾に付け足していく
			passcode+=no;
		}
		
		passtext.text=passcode;
		
		//パスコードが違えばそのまま、あっていれば管理画面を表示する
		if(passcode=="5550000009")
		{
			// Codes are compared exactly and are ten digits long, so once a wrong eleventh digit
			// is typed nothing matches until "C" clears it.
			pass.SetActive(false);
			cheat.SetActive(true);
		}
		
		if(passcode=="5550000000")
		{
			soundManager.playSE("cheat");
			
			// The mail draft is opened only on Android or iOS; on other platforms only the sound
			// plays.
			if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
			{	
				//データベース内容を書き出す（data0）
				string data=WWW.EscapeURL(PlayerPrefs.GetString("playdata0"))+"\n\n";	//ブルーバックアップ（常に最新）
				// Each of the three PlayerPrefs slots is URL-escaped on its own, and the slots are
				// separated by blank lines in the mailto body.
				data+=WWW.EscapeURL(PlayerPrefs.GetString("playdata1"))+"\n\n";			//オレンジバックアップ（最後に保存したデータ）
				data+=WWW.EscapeURL(PlayerPrefs.GetString("playdata2"))				;	//ホワイトバックアップ（イベント終了後のデータ）
				
				//DataTime型を文字列に変換
				string today=System.DateTime.Today.ToString();
				Application.OpenURL("mailto:dev@mail.example?subject=EntericGuys Data "+today+"&body="+data);
			}
		}
		
		if(passcode=="5550000001")
		{
			soundManager.playSE("cheat");
			
			if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
			{	
				//データベース内容を書き出す（playdata）
				string data=WWW.EscapeURL(JsonMapper.ToJson(gameManager.playData));
				
				//DataTime型を文字列に変換
				string today=System.DateTime.Today.ToString();
				Application.OpenURL("mailto:dev@mail.example?subject=EntericGuys Data "+today+"&body="+data);
			}
		}
		
		if(passcode=="5550000002")
		{
			soundManager.playSE("cheat");
			
			if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
			{	
				//データベース内容を書き出す（playdata）
				string data=JsonMapper.ToJson(gameManager.playData);
				
				//DataTime型を文字列に変換
				string today=System.DateTime.Today.ToString();
				Application.OpenURL("mailto:dev@mail.example?subject=EntericGuys Data "+today+"&body="+data);
			}
		}
		
	}
	
	public void back()
	{
		soundManager.playSE("cancel");
		Destroy(gameObject);
	}
	
	public void buttonmove()
	{
		soundManager.playSE("cheat");
		// int.Parse throws on empty or non-numeric input before anything is changed, and the hero
		// is left unmoved.
		int x=int.Parse(xtext.text);
		int y=int.Parse(ytext.text);
		
		//移動先へ
		gameManager.playData.mode="DUNGEON";
		// The ID is taken from the text field as it stands; moveDungeon(true) runs after the mode,
		// ID and hero location have been set here.
		gameManager.playData.dungeonID=dungeonidtext.text;
		
		//移動先で同じアクションが実施されないように
		CharData herodata=gameManager.playData.getHeroData();
		herodata.setLocationX(x);
		herodata.setLocationY(y);
		
		gameManager.playData.commandcharID=string.Empty;
		
		gameManager.mainManager.GetComponent<dungeonManager>().moveDungeon(true);
		
		//管理画面を消す
		Destroy(gameObject);		
	}
	
	public void buttonfb()
	{
		soundManager.playSE("cheat");
		
		// Gold is replaced, not increased; text that is not a number makes int.Parse throw before
		// gold changes.
		gameManager.playData.gold=int.Parse(fb.text);
	}
	
	public void buttonflag()
	{
		soundManager.playSE("cheat");
		
		EventFlagData data=null;

		//イベントを最初から発生させる
		if(gameManager.playData.eventFlag.TryGetValue(eventstr.text,out data))
		{
			data.flag=0;
		}
		else
		{
			Debug.Log(eventstr.text+"はない");
		}
	}
	
	public void actionNoupdata()
	{
		gameManager.noupdata=noupdata.GetComponent<Toggle>().isOn;
	}
	
	//戦況把握モードの切り替え
	public void actionTeamnoinaction()
	{
		gameManager.team_noinaction=teamnoinaction.GetComponent<Toggle>().isOn;
	}
}

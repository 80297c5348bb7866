/*
 * Lazy singleton that owns one VolumeBase per channel plus a CharVoiceVolumeManager. Setup must
 * run before GetVolume or Apply, because both read VolumeBaseList; it builds the six channels,
 * resets them and loads each stored level. Apply copies initial values from UiDataSourseList,
 * which TestSetupFromDB fills, onto the channels by position.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.Common;

namespace CaltaDex.UI
{
	public class VolumeController
	{
		public List<VolumeBase> VolumeBaseList;
		public CharVoiceVolumeManager CharVoiceVolumeManager { get; set; }
		private static VolumeController myInstence;
		public List<UiDataSourse> UiDataSourseList = new List<UiDataSourse>();
		private bool initFlag = false;

		/// <summary>
		/// Created on first access; later calls return the same object.
		/// </summary>
		public static VolumeController Instance
		{
			get
			{
				if (myInstence == null)
				{
					myInstence = new VolumeController();
				}
				return myInstence;
			}
		}

		// 各毎音量
		float masterVolume = 100;
		float bgmMasterVolume= 100;
		float seMasterVolume = 100;
		float sysSeMasterVolume = 100;
		float ambSeMasterVolume = 100;
		float voiceMasterVolume = 100;

		/// <summary>
		/// 設定
		/// </summary>
		public void Setup()
		{
			VolumeBaseList = new List<VolumeBase>
			{
				new MasterVolume(),
				new BgmVolume(),
				new SeVolume(),
				new SysSeVolume(),
				new VoiceVolume(),
				new AmbSeVolume(),
            };

			for (int i = 0; i < VolumeBaseList.Count; i++)
			{
				// Initialize zeroes each volume and sets its type, which GetVolume matches on, so
				// the levels below are applied only after this loop.
				VolumeBaseList[i].Initialize();
				VolumeBaseList[i].Setup();
			}

			GetVolume(VolumeType.Master).SetSoundVolume(masterVolume);
			GetVolume(VolumeType.Bgm).SetSoundVolume(bgmMasterVolume);
			GetVolume(VolumeType.Se).SetSoundVolume(seMasterVolume);
			GetVolume(VolumeType.SysSe).SetSoundVolume(sysSeMasterVolume);
			GetVolume(VolumeType.AmbSe).SetSoundVolume(ambSeMasterVolume);
			GetVolume(VolumeType.Voice).SetSoundVolume(voiceMasterVolume);

			// Each Setup call creates a fresh manager, which drops any character entries added
			// before.
			CharVoiceVolumeManager = new CharVoiceVolumeManager();
		}

		public VolumeBase GetVolume(VolumeType type)
		{
			for (int i = 0; i < VolumeBaseList.Count; i++)
			{
				if (VolumeBaseList[i].GetVolumeType() != type)
				{
					continue;
				}

				return VolumeBaseList[i];
			}
			// Returns null when no entry has the type; a call before Setup throws instead, because
			// the list is still null.
			return null;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			SetupFromDB();
			SetupSoundConfigData();
		}

		/// <summary>
		/// データベースから各音量を設定
		/// </summary>
		public void SetupFromDB()
		{
			GameObject obj = GameManager.Instance.CanvasManager.GetCanvasObject();
			if (obj == null)
			{
                return;
            }

			DataBaseHolder dataBaseHolder = obj.GetComponent<DataBaseHolder>();
		}

		/// <summary>
		/// 動作検証
		/// </summary>
		/// <param name="dataSourse"></param>
		public void TestSetupFromDB(UiDataSourse dataSourse)
		{
			// A source whose uigistaskname is already present is ignored, so the first source
			// added for a name is kept.
			UiDataSourse findDataSourse = UiDataSourseList.Find(item => item.uigistaskname == dataSourse.uigistaskname);
			if (findDataSourse != null)
			{
                return;
            }
			UiDataSourseList.Add(dataSourse);
		}

		/// <summary>
		/// 設定反映
		/// </summary>
		public void Apply()
		{
			for (int i = 0; i < VolumeBaseList.Count; i++)
			{
				// Sources and channels are paired by index: source 0 feeds Master, 1 Bgm, 2 Se, 3
				// SysSe, 4 Voice and 5 AmbSe, following Setup's order. Fewer than six sources
				// throws ArgumentOutOfRangeException.
				VolumeBaseList[i].SetSoundVolume(UiDataSourseList[i].uigisinitialvalue);
			}
		}

		#region 音量設定

		/// <summary>
		/// 音量コンフィグデータの設定
		/// </summary>
		public void SetupSoundConfigData()
		{
		}

		#endregion 音量設定

		/// <summary>
		/// 継続設定
		/// </summary>
		public void Continuation()
		{
		}
	}
}

/*
 * Plays a scripted scene made of plot entries, one after another. Start turns off player and UI
 * input, saves the camera pose and runs the first entry. Each entry shows its dialog lines, then
 * moves, turns, sets actions on and shows or hides map displays, then stages the camera. For a
 * display that is not live, only its GameDisplayVo fields are set. When the entry's time has
 * passed, NextPlot removes the head id and runs the next entry; when none are left, Over restores
 * input and the saved camera and fires the end callback.
 */
namespace Scripts.Com.Game.Module.Plot
{
	using System.Collections.Generic;
	using System.Globalization;
	using Com.Game.IO;
	using Com.Game.Module.HUD;
	using global::Com.Game.StaticVo;
	using global::Com.Game.StaticVo.Manager;
	using Com.Game.Utils;
	using Com.Game.Vo;
	using global::UIComman;
	using UnityBase.Com.Base.Display;
	using UnityEngine;

	public class PlotMgr
	{
		/// <summary>
		/// When the type is initialized, instance is still null, so this always creates one
		/// PlotMgr.
		/// </summary>
		public static PlotMgr instance=instance==null?new PlotMgr():instance;

		private Vector3 cameraPos;

		private Vector3 cameraAngle;

		private IList<string> listPlotIds;

		//剧情结束回调
		private PlotPlayEnd plotEnd;

		public bool isGo=false;

		private bool hasSetCamera = false;

		public PlotMgr()
		{
			listPlotIds = new List<string> ();
		}

		//开启剧情
		public void Start(string plots,PlotPlayEnd plotEnd=null)
		{
			// At night Start returns at once: input stays enabled and plotEnd is never called.
			if (MeVo.instance.isNight)
			{
				return;
			}

			MyInput.instance.enabled = false;
			UICamera.enableUIEvent = false;

			// plots is a list of ids split on '|'; "101|102" gives two entries that run in that
			// order.
			listPlotIds = new List<string>(plots.Split('|'));
			this.plotEnd = plotEnd;
			isGo = true;
			// This saved pose is restored by Over, and by any entry without camera data that
			// follows one which moved the camera.
			this.cameraPos = CameraMgr.instance.transform.position;
			this.cameraAngle = CameraMgr.instance.transform.eulerAngles;

			PlotExcute ();
		}

		//结束故事
		public void Over()
		{
			MyInput.instance.enabled = true;
			UICamera.enableUIEvent = true;
			isGo = false;
			this.hasSetCamera = false;

			CameraMgr.instance.SetPos (this.cameraPos);
			CameraMgr.instance.SetAngle(this.cameraAngle);

			if (plotEnd != null)
			{
				plotEnd ();
			}
		}

		private void MoveEnd(BaseDisplay display, bool isNormal)
		{
			if (!isNormal)
			{
				return;
			}
		}

		private void PlotExcute()
		{
			// Each step always works on index 0; NextPlot removes that id once the step's time is
			// up.
			StaticPlotVo stpvo=BaseDataMgr.instance.GetPlotVo(listPlotIds[0]);

			if (stpvo==null)
			{
				NextPlot ();
				return;
			}
			
			if (!StringUtils.isEmpty (stpvo.dialog))
			{
				string[] _dialogs=stpvo.dialog.Split(';');

				for (int i = 0; i < _dialogs.Length; ++i)
				{
						// Each dialog segment loses its first and last characters, so a
						// 5-character segment shows its middle 3; a segment shorter than 2
						// characters throws.
						HUDView.instance.PlotText(_dialogs[i].Substring(1,_dialogs[i].Length-2));
				}
			}

			string[] _moves;
			string[] _t;
			string[] _v;
			
			if (!StringUtils.isEmpty (stpvo.move))
			{
				_moves = stpvo.move.Split(';');
				
				for (int i = 0; i < _moves.Length; ++i)
				{
					// A move entry is id|x,y,z|float|string, and all four fields are required:
					// field 2 is parsed as a float and field 3 is passed through as a string.
					_t=_moves [i].Split('|');
					
					BaseDisplay _dpy = AppMap.instance.getDisplay(_t[0]);
					
					if (_dpy != null)
					{
						_v=_t [1].Split(',');

						_dpy.getControler().MoveToAndPlay(new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture)),_t[3],0.1f, float.Parse(_t[2], CultureInfo.InvariantCulture), MoveEnd);
					}
					else
					{
						// A display that isn't live only has its stored position changed, with no
						// movement.
						GameDisplayVo vo=MapDataMgr.instance.getVo(_t[0]);
						
						if (vo!=null)
						{
							_v=_t [1].Split(',');
							
							vo.pos=new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture));
						}
						
					}
				}
			}
			
			if (!StringUtils.isEmpty (stpvo.rotate))
			{
				_moves = stpvo.rotate.Split(';');

				for (int i = 0; i < _moves.Length; ++i)
				{
					_t=_moves [i].Split('|');
					
					BaseDisplay _dpy = AppMap.instance.getDisplay(_t[0]);
					
					if (_dpy != null)
					{
						_v=_t [1].Split(',');
						
						_dpy.getControler().TurnTo(new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture)));
					}
					else
					{
						GameDisplayVo vo=MapDataMgr.instance.getVo(_t[0]);
						
						if (vo!=null)
						{
							_v=_t [1].Split(',');
							
							vo.angle=new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture));
						}
						
					}
				}
			}
			
			if (!StringUtils.isEmpty (stpvo.action))
			{
				_moves = stpvo.action.Split(';');
				
				for (int i = 0; i < _moves.Length; ++i)
				{
					_t=_moves [i].Split('|');
					
					BaseDisplay _dpy = AppMap.instance.getDisplay(_t[0]);
					
					if (_dpy != null)
					{
						// An action entry is id|state|n. When n is 0 the state becomes the
						// default; otherwise movement stops and the state plays with n. Displays
						// that aren't live only take the n = 0 case.
						if (int.Parse(_t[2])==0)
						{
							_dpy.getControler().SetDefaultState(_t[1]);
						}
					    else
						{
							_dpy.getControler().StopMove();
							_dpy.getControler().PlayOn(_t[1],int.Parse(_t[2]));
						}
					}
					else
					{
						GameDisplayVo vo=MapDataMgr.instance.getVo(_t[0]);
						
						if (vo!=null)
						{
							if (int.Parse(_t[2])==0)
							{
								vo.defaultState=_t[1];
							}
						}
						
					}
				}
			}
			
			if (!StringUtils.isEmpty (stpvo.active))
			{
				_moves = stpvo.active.Split(';');
				
				for (int i = 0; i < _moves.Length; ++i)
				{
					_t=_moves [i].Split('|');
					
					BaseDisplay _dpy = AppMap.instance.getDisplay(_t[0]);
					
					if (_dpy != null)
					{
						// "0" hides the display; any other value shows it.
						_dpy.changeActive(_t[1]=="0"?false:true);
					}
					else
					{
						GameDisplayVo vo=MapDataMgr.instance.getVo(_t[0]);
						
						if (vo!=null)
						{
							vo.isActive=_t[1]=="0"?false:true;
						}
						
					}
				}
			}
			
			
			if (!StringUtils.isEmpty (stpvo.camera))
			{
				_moves = stpvo.camera.Split('|');
				
				// Mode "1" is 1|x,y,z|rx,ry,rz and sets a fixed pose. Any other mode is
				// mode|x,y,z|displayId: the camera moves there and looks at that display. If the
				// display is missing, only the position changes and hasSetCamera keeps its old
				// value.
				if (_moves[0]=="1")
				{
					_v=_moves[1].Split(',');
					CameraMgr.instance.SetPos(new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture)));
					
					_v=_moves[2].Split(',');
					CameraMgr.instance.SetAngle(new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture)));
					this.hasSetCamera = true;
				}
				else
				{
					_v=_moves[1].Split(',');
					CameraMgr.instance.SetPos(new Vector3(float.Parse(_v[0], CultureInfo.InvariantCulture),float.Parse(_v[1], CultureInfo.InvariantCulture),float.Parse(_v[2], CultureInfo.InvariantCulture)));
					
					BaseDisplay _dpy = AppMap.instance.getDisplay(_moves[2]);
					
					if (_dpy != null)
					{
						CameraMgr.instance.SetLookAtTarget(_dpy.goBase);
						this.hasSetCamera = true;
					}
				}
			}
			else
			{
				// An entry without camera data brings back the saved pose only when an earlier
				// entry moved the camera.
				if (this.hasSetCamera)
				{
					CameraMgr.instance.SetPos(this.cameraPos);
					CameraMgr.instance.SetAngle(this.cameraAngle);
				}
				this.hasSetCamera = false;
			}

			if (stpvo.time<=0)
			{
				NextPlot();
			}
			else
			{
				// time is in seconds and is converted to milliseconds, so 1.5 gives 1500.
				TimeMgr.instance.InvokeFunction(UnityLoader.Com.Loader.UIInvokeType.Initialize,(int)(stpvo.time*1000),0,this.NextPlot);
			}
		}
		
		
		private void NextPlot()
		{
			listPlotIds.RemoveAt(0);
			if (listPlotIds.Count > 0)
			{
				PlotExcute ();
			}
			else
			{
				Over ();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Random = UnityEngine.Random;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
	/// <summary>
	/// Eye trap: it follows the player with pupil and highlight, counts victims, and when hungry
	/// turns red and triggers tentacles and a crowd spawn.
	/// </summary>
	public class UObjEyeAi : UObjectBase
	{
		//Текущий аниматор
		private tk2dSpriteAnimator _animActive;
		//Диалоговый контроллер
		private DialogController _dialogController;
		
		//Список щупалец на сцене
		private List<UObjectBase> _tentacleList;
		
		//Количество съедений
		public int victumCount;
		private int _victumUserCount;

		//Минимальное количество обедов
		public int minVictumCount = 10;
		
		//Задержка между проверками голода
		private const int HUNGER_REFRESH = 3000;
		//Задержка перед атакой щупальцами
		private const int DELAY_BEFORE_ATTACK = 300;

		//Количество НПС, ниже которого глаз атакует щупальцами
		private const int MAX_COUNT_NPC_FOR_SPAWN = 90;
		//Минимальная дистанция до игрока, при которой глаз начинает отслеживать игрока
		private const float DISTANCE_PLAYER = 180;

		//Цвет глаза
		private Color _colorNormal1 = new Color(55/100.0f, 83/100.0f, 100/100.0f);
		//Цвет глаза при явлении
		private Color _colorRed1 = new Color(7/10.0f, 18/100.0f, 24/100.0f);
		//Текущий цвет глаза     
		private Color _colorCur1 = new Color(0, 0, 0);
		
		//Цвет блика
		private Color _colorNormal2 = new Color(71 / 100.0f, 100 / 100.0f, 93 / 100.0f);
		//Цвет блика при появлении
		private Color _colorRed2 = new Color(100/100.0f, 46/100.0f, 58/100.0f);
		//Текущий цвет блика по умолчанию
		private Color _colorCur2 = new Color(0, 0, 0);
		
		//Скорость смены цвета красный - обычный
		private float _smoothColor = 0.5f;

		//Скорость движения зрачка
		private float _smoothPupil = 1;
		//Скорость движения блика
		private float _smoothAlbumen = 1;
		
		//Ограничения движения зрачка и блика глаза
		private float _pupilLimitX = 25;
		private float _pupilLimitY = 12;
		private float _albumenLimitX = 8;
		private float _albumenLimitY = 5;
		
		//Кэширование объектов глаза на сцене
		private GameObject _sclera;
		private GameObject _pupil;
		private GameObject _albumen;
		private GameObject _center;
		
		//Спрайт глаза
		private tk2dSprite _scleraSP;
		//Спрайт блика
		private tk2dSprite _albumenSP;

		//Активировать угрожающий режим
		private bool _activateRedEye;
		//Активировать обычный режим
		private bool _activateNormalEye;
		
		//Угол рандомного смотрения
		private float _angleRnd;

		public override void Init( UnityEngine.GameObject clip )
		{
			// base.Init must run first because Active is read on the next line.
			base.Init( clip );
			_animActive = Active.GetComponent<tk2dSpriteAnimator>();
			Weapon = new Weapon( Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2() );
			Weapon.Radius = 70;
		    ActivationRadius = 40;
			Weapon.SoundString = AudioController.Instance.S_ROOF_FAN;

			SearchMask = 6656;

			StatusBarText = Lang.Transl( "throw person on eye" );
			SetScoreOnKill( 23, Lang.Transl( "person is sliced" ) );

			SetUObjTypeAnimation( UObjTypeAnimationE.UObjTargetSign.ToString() );
			InitDialogController();

			// _tentacleList stays null until UObjInit runs on this timer.
			AddTimer( 5, new Action( UObjInit ), true );

			// Hunger is checked on its own timer. Update runs on a timer of 1 and drives both the
			// gaze and the colour fades.
			AddTimer( HUNGER_REFRESH, CheckVictum, false );
			AddTimer( 1, Update, false );
			
			// Pupil, Albumen and Center are looked up under Sclera, so the prefab must nest them
			// there.
			_sclera = GameObjectManager.GOManager.GetChildByName( gameObject, "Sclera" );
			_pupil = GameObjectManager.GOManager.GetChildByName( _sclera, "Pupil" );
			_albumen = GameObjectManager.GOManager.GetChildByName( _sclera, "Albumen" );
			_center = GameObjectManager.GOManager.GetChildByName( _sclera, "Center" );
			_scleraSP = _sclera.GetComponent<tk2dSprite>();
			_albumenSP = _albumen.GetComponentInChildren<tk2dSprite>();
			// The current colours start as black. Copying the normal ones here makes the first
			// fade start from the normal tint.
			_colorCur1 = _colorNormal1;
			_colorCur2 = _colorNormal2;
			_scleraSP.color = _colorNormal1;
			_albumenSP.color = _colorNormal2;
		}

		//Переопределить метод обработки завершения хода, или взаимодействия с триггером
		public override void EventCustom( Action act ) {
			// The passed action runs before the hunger check, so any victims it adds are counted.
			if ( act != null ) {
				act();
			}
			// If the eye is still hungry after the move, a tentacle fires. Otherwise the eye calms
			// down and the tally starts again from zero.
			if ( victumCount < minVictumCount )
			{
				ActiveRandTentacle();
			}
			else
			{
				_activateRedEye = false;
				_activateNormalEye = true;
				victumCount = 0;
			}
		}
		
		/// <summary>
		/// Проверить количество жертв, которое съел глаз
		/// </summary>
		private void CheckVictum()
		{
			// Below the minimum, the eye demands a victim and schedules an attack only while fewer
			// than MAX_COUNT_NPC_FOR_SPAWN people are present. At or above the minimum, the tally
			// is reset, so every check period needs fresh victims.
			if ( victumCount < minVictumCount ) {
				ShowMessage( "I want to eat" );
			    if ( NpcController.GetNpcCount() < MAX_COUNT_NPC_FOR_SPAWN ) 
			    {
                    AddTimer( DELAY_BEFORE_ATTACK, new Action( AttackTentacle ), true );
			    }
			    
			}
			else
			{
				ShowMessage( "I'm hungry" );
				victumCount = 0;
			}
		}

		/// <summary>
		/// Заспавнить нпс по команде
		/// </summary>
		private void AngrySpawn()
		{
			// The trigger action is invoked directly. This is how the eye's anger adds people to
			// the scene.
			TriggerActions.GetActionByType(TriggerActions.TrigerActionType.RunCarnaval).Invoke();
		}
		
		/// <summary>
		/// Глаз атакует щупальцами, съесть все...
		/// </summary>
		private void AttackTentacle()
		{
			ShowMessage( "I kill all if you do not give victim" );
			// The condition is tested again when the timer fires, so a victim fed during the delay
			// cancels both the tentacle and the spawn.
			AddTimer( 200, new Action( () =>
			{
				if (victumCount < minVictumCount)
				{
					ActiveRandTentacle();
					AngrySpawn();
				}
			} ), true );

			// Clearing the normal flag keeps the two fades in Update from pulling the colour
			// against each other.
			_activateNormalEye = false;
			_activateRedEye = true;
		}


		/// <summary>
		/// Инитим переменные, которые не могли быть проинижены заранее
		/// </summary>
		private void UObjInit()
		{
			//Формирование списка единие по типу для сокращения прохода по списку
			_tentacleList =
					UObjectsController.GetList ().Where ( uobj => uobj.aiType == ObjectAiTypeE.Tentacle ).ToList ();
		}

		/// <summary>
		/// Стриггерить случайное щупальце
		/// </summary>
		public void ActiveRandTentacle()
		{
			// The list must already hold at least one tentacle, filled by UObjInit. The int
			// overload of Random.Range excludes the upper bound, so the index always falls inside
			// the list.
			_tentacleList[Random.Range( 0, _tentacleList.Count )].gameObject.GetComponent<UObjTentacleAi>().Activate();
		}

		/// <summary>
		/// Инит диалогового контроллера
		/// </summary>
		private void InitDialogController()
		{
			var go   = GameObjectManager.GOManager.LoadFromResources( "Gui/Dialog" );
			_dialogController = go.GetComponent<DialogController>();
			_dialogController.Init();
			GameObjectManager.GOManager.SetParent( gameObject, _dialogController.gameObject );
			GameObjectManager.GOManager.SetZ( _dialogController.gameObject, -4.5f );
			GameObjectManager.GOManager.SetY( _dialogController.gameObject, 80 );
			_dialogController.transform.localScale = Vector3.one;
		}
		
		/// <summary>
		/// Отобразить речь
		/// </summary>
		/// <param name="text">Текст диалога</param>
		private void ShowMessage( String text = "" )
		{
			// Callers pass the untranslated key, since it goes through Lang.Transl here.
			_dialogController.ShowDialogTextAndRemoveOnTimer( Lang.Transl( text ), 100 );
		}

		/// <summary>
		/// Переопределить метод использоания обьекта игроком,
		/// для выполнения проигрывания анимации смерти жертвы
		/// </summary>
		public override void Use()
		{
			base.Use();
			Normal.SetActive( false );
			Active.SetActive( true );
			_animActive.Play();
		    
            // Damage is applied as the animation starts. If nobody is in range, InflictDamage
            // resets the eye at once.
            InflictDamage();

			// The handlers are assigned with = rather than +=, so repeated uses replace them
			// instead of stacking calls.
			_animActive.AnimationCompleted = ( a, b ) => {
				_animActive.StopAndResetFrame();
				Reset();
			};
			
			_animActive.AnimationEventTriggered = ( anim, clip, i ) => {
	            AnimTriggerAction( anim, clip, i );
	        };
			
		}
		
		/// <summary>
		/// Экшн, вызывающийся при таймлайн-событии
		/// </summary>
		/// <param name="anim">Спрайт-аниматор</param>
		/// <param name="clip">Клип анимации</param>
		/// <param name="n">Номер фрейма</param>
		private void AnimTriggerAction( tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int n )
		{
			var frame = clip.GetFrame( n );
			// A frame event value of 1 hides the sclera; any other value shows it again.
			if ( frame.eventInt == 1 ) {
				_sclera.SetActive( false );
			}
			else {
				_sclera.SetActive( true );
			}
		}

		
		#region Методы движения глаза

		/// <summary>
		/// Вычисления позиции глаза от позиции игрока, для следящего режима глаза
		/// </summary>
		/// <param name="playerPosV3">Позиция игрока Vector3</param>
		private void CalcEyePosition( Vector3 playerPosV3 )
		{
			Vector2 playerPos = new Vector2( playerPosV3.x, playerPosV3.y );
			Vector2 direction = playerPos - new Vector2( _center.transform.position.x, _center.transform.position.y );
			// Atan2 takes y first and returns a value from -π to π, which covers every direction
			// from Center to the player.
			float angle = Mathf.Atan2( direction.y, direction.x );
			Vector3 pupilTargetPos = GetPos( angle, _pupilLimitX, _pupilLimitY );
			Vector3 albumenTargetPos = GetPos( angle, _albumenLimitX, _albumenLimitY );
			GoEyeToPos( pupilTargetPos, albumenTargetPos );
		}

		/// <summary>
		/// Получить позицию
		/// </summary>
		/// <param name="angle">Угол</param>
		/// <param name="a">Умножение относительно оси x, чтобы сделать отпимальный ограничивающий эллипс</param>
		/// <param name="b">Умножение относительно оси y, чтобы сделать отпимальный ограничивающий эллипс</param>
		private Vector3 GetPos ( float angle, float a, float b ) {
			// Returns a point on an ellipse with semi-axes a and b. For the pupil, angle 0 gives
			// (25, 0) and π/2 gives (0, 12).
			return new Vector3 (
				a * Mathf.Cos(angle),
				b * Mathf.Sin(angle),
				0
			);
		}
		
		/// <summary>
		/// Плавно перекрасить в красный
		/// </summary>
		private void RedEye( Action OnComplete )
		{
			// Lerp only approaches its target and never lands on it exactly. Completion is
			// therefore judged within 0.1 per channel; exact equality would never fire OnComplete.
			if ( !ColorEquals( _colorCur1, _colorRed1, 0.1F ) ) {
				// With _smoothColor 0.5 at 60 frames per second, t is about 0.008, so each frame
				// closes less than 1% of the remaining gap.
				_colorCur1 = Color.Lerp( _colorCur1, _colorRed1, Time.deltaTime * _smoothColor );
				_colorCur2 = Color.Lerp( _colorCur2, _colorRed2, Time.deltaTime * _smoothColor );
				_scleraSP.color = _colorCur1;
				_albumenSP.color = _colorCur2;
			}
			else if ( OnComplete != null ) {
				OnComplete();
			}
		}

		/// <summary>
		/// Плавно перекрасить в обычное состояние
		/// </summary>
		private void NormalEye( Action OnComplete )
		{
			// This uses the same 0.1 tolerance as RedEye, so OnComplete can fire.
			if ( !ColorEquals( _colorCur1, _colorNormal1, 0.1F ) ) {
				_colorCur1 = Color.Lerp( _colorCur1, _colorNormal1, Time.deltaTime * _smoothColor );
				_colorCur2 = Color.Lerp( _colorCur2, _colorNormal2, Time.deltaTime * _smoothColor );
				_scleraSP.color = _colorCur1;
				_albumenSP.color = _colorCur2;
			}
			else if ( OnComplete != null ) {
				OnComplete();
			}
		}

		/// <summary>
		/// Плавное передвижение зрачка и блика
		/// </summary>
		/// <param name="pupilTargetPos"></param>
		/// <param name="albumenTargetPos"></param>
		/// <param name="OnComplete"></param>
		private void GoEyeToPos( Vector3 pupilTargetPos, Vector3 albumenTargetPos, Action OnComplete = null )
		{
			// Each call moves a fraction Time.deltaTime × speed of the remaining distance. Arrival
			// is judged when both parts are within 0.1 units.
			_pupil.transform.localPosition = Vector3.Lerp( _pupil.transform.localPosition, pupilTargetPos, Time.deltaTime * _smoothPupil );
			_albumen.transform.localPosition = Vector3.Lerp( _albumen.transform.localPosition, albumenTargetPos, Time.deltaTime * _smoothAlbumen );
			if ( Vector3.Distance( _pupil.transform.localPosition, pupilTargetPos ) < 0.1 &
				 Vector3.Distance( _albumen.transform.localPosition, albumenTargetPos ) < 0.1 ) {
				if ( OnComplete != null ) {
					OnComplete();
				}
			}
		}

		#endregion
		
		//Рефреш команд по смене положения глаза
		private void Update()
		{
			var player = NpcController.GetPlayer();
			
			// Without a player there is no gaze or colour update on this tick.
			if (player == null)
			{
				return;
			}
			
			Vector3 playerPos = player.GetReyCastPosition();
			
			// Within DISTANCE_PLAYER the eye follows the player. Farther away it drifts toward a
			// random angle and picks a new one once it arrives.
			if ( Vector3.Distance( _center.transform.position, playerPos ) <= DISTANCE_PLAYER ) {
				CalcEyePosition( playerPos );
			}
			else
			{
				GoEyeToPos(
					GetPos( _angleRnd, _pupilLimitX, _pupilLimitY ), 
					GetPos( _angleRnd, _albumenLimitX, _albumenLimitY ),
					() =>
					{
						_angleRnd = Random.Range( 0, STANDART_DELAY );
					}
				);
			}

			// Each flag clears itself once its colour is within tolerance.
			if ( _activateRedEye )
			{
				RedEye(() =>
				{
					_activateRedEye = false;
				} );
			}
			if ( _activateNormalEye )
			{
				NormalEye(() =>
				{
					_activateNormalEye = false;
				} );
			}
		}

		/// <summary>
		/// Сравнение два цвета с плавающей точкой
		/// </summary>
		/// <param name="color1">Первый цвет</param>
		/// <param name="color2">Второй цвет</param>
		/// <param name="epsilon">Разница, когда цвета идентичны</param>
		/// <param name="checkAlpha">Проверять ли прозрачность</param>
		/// <returns></returns>
		private bool ColorEquals( Color color1, Color color2, float epsilon, bool checkAlpha = false )
		{
			double diffRed   = Mathf.Abs( color1.r - color2.r );
			double diffGreen = Mathf.Abs( color1.g - color2.g );
			double diffBlue  = Mathf.Abs( color1.b - color2.b );
			double diffAlpha = Mathf.Abs( color1.a - color2.a );
			// Alpha is compared only when checkAlpha is true. When it is false, the first clause
			// accepts matching RGB alone.
			if ( ( diffRed <= epsilon && diffGreen <= epsilon && diffBlue <= epsilon && !checkAlpha ) || 
				 ( diffRed <= epsilon && diffGreen <= epsilon && diffBlue <= epsilon && diffAlpha <= epsilon ) ) return true;
			return false;
		}

		/// <summary>
		/// Нанести урон/убить жертву
		/// </summary>
		public void InflictDamage()
		{
			// The player's id is masked so the player is never the victim.
			Weapon.MaskId.Add( NpcController.GetPlayerId() );
			bool victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();

			//Сбросить если нет рядом жертв
			if ( !victimExistInTrapRadius )
			{
				// With nobody in range there is no animation and no change to the tally.
				Reset();
				return;
			}

			AddTimer( 20, new Action( LaunchAnimation ), true );

			if ( Weapon.VictimsCount > 0 )
			{
				// Adding the whole minimum means a single victim meets the quota: with
				// minVictumCount 10, the tally goes from 0 to 10.
				victumCount += minVictumCount;
				ShowMessage( "Very tasty" );
				_activateRedEye = false;
				_activateNormalEye = true;

			}
			// Cleared so the next use counts only its own victims.
			Weapon.VictimsCount = 0;
		}

		/// <summary>
		/// Обработать запуск анимации
		/// </summary>
		private void LaunchAnimation()
		{
			if ( Weapon.LastVictim != null )
			{
				Weapon.LastVictim.BaseAiComp.HideBody();
			}
		}

		private void OnDestroy()
		{
            Destruct();
			_dialogController.Destruct();
			
            _scleraSP = null;
            _albumenSP = null;
            _albumen = null;
            _sclera = null;
            _pupil = null;
            _center = null;

            _tentacleList.Clear();
			
			_animActive = null;
		}
	}
}

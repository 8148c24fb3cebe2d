/*
 * Builds the descriptions of the markers shown above an NPC. GetSignByTid turns one state value
 * into a new SignBase, and the sign controller and container read its name, priority, row, color,
 * container kind, emitter kind and pixel offset. Every field starts from its default: Upper row,
 * AnimatorSign container, no emitter, white, zero offsets. Only the states listed in the switch
 * override some of those fields.
 */
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Controllers.Npc
{
    public class SignBase
    {
        public enum SignClipTypeE
        {
            AnimatorSign,
            SlicedSign,
            Textsign
        }

        public enum SignEmmiterTypeE
        {
            No,
            Siren,
            MaxSusp,
        }

        public enum AliginPositionE
        {
            Upper,
            Lower
        }

        /// <summary>
        /// The position of each member sets its default Priority through the integer cast in
        /// GetSignByTid. Its ToString is also used as the animation clip name, so inserting,
        /// reordering or renaming members changes which sign wins and which clip plays.
        /// </summary>
        public enum StateAnimationTypeE
        {
            XboxAttackButton,
            KeyboardAttackButton,
            KeyboardPickBodyButton,
            MobilePickBodyButton,
            SprintBar,
            Handcuffs,
            Phone,
            SuspensionBar,
            WaterBubble,
            Stun,

            Poisoned,
            Achtung,
            Target,
            Attention,
            Attention2,

            StarsRolling,
            XboxUseGoButton,
            XboxDanceButton,
            XboxUseHandItemButton,
            XboxAimButton,
            XboxAdvanceButton,
            Question,
            Terrifying,
            Siren,

            KeyboardUseGoButton,
            KeyboardDanceButton,
            KeyboardUseHandItemButton,
            KeyboardAimButton,
            InLove,
            XboxRBButton,
            Blind,

            Massacre

        }

        /// <summary>
        /// Lower wins: the controller orders the candidates by this value and takes the first one
        /// for each row.
        /// </summary>
        public int Priority;
        public string Name = string.Empty;
        public StateAnimationTypeE Type;
        public AliginPositionE AliginPosType;
        public SignClipTypeE SignContainerType;
        public SignEmmiterTypeE SignEmmiterType;       

        public Vector2 Dimensions = Vector2.zero;
        /// <summary>
        /// Width per one percent of a 0 to 100 value. The controller multiplies x by suspicion,
        /// sprint charge or massacre time to get Dimensions, and the container compares the width
        /// against x times 100 to decide on the full-bar emitter.
        /// </summary>
        public Vector2 DimensionsOnePercent = Vector2.zero;
        /// <summary>
        /// The controller adds this to the default local position of the sign's row.
        /// </summary>
        public Vector2 PositionModification = Vector2.zero;
        public Color SignColor = Color.white;
        public string UpdateTag = string.Empty;
        public string TextSign = string.Empty;



        public static SignBase GetSignByTid(StateAnimationTypeE type)
        {
            // A new instance is made on every call, so two calls for the same type never compare
            // equal by reference. The container uses reference comparison to decide whether the
            // sign changed.
            var sign = new SignBase();
            sign.Type = type;
            sign.Name = type.ToString();
            // The default priority is the enum index. For example, Handcuffs gives 5 and Stun
            // gives 9, so Handcuffs beats Stun on the Upper row.
            sign.Priority = (int)type;
            switch (type)
            {
                case StateAnimationTypeE.Stun:
                    sign.PositionModification = new Vector2(-2, -20);
                    break;
                case StateAnimationTypeE.WaterBubble:
                    sign.PositionModification = new Vector2(-15, -15);
                    break;
                case StateAnimationTypeE.XboxUseGoButton:
                    sign.PositionModification = new Vector2(-1, -15);
                    // Forced to 0, which ties with XboxAttackButton. LINQ OrderBy is stable, so a
                    // tie goes to whichever sign the controller added first.
                    sign.Priority = 0;
                    break;
                case StateAnimationTypeE.XboxAdvanceButton:
                    sign.PositionModification = new Vector2(-1, -15);
                    sign.Priority = 0;
                    break;
                case StateAnimationTypeE.KeyboardUseGoButton:
                    sign.PositionModification = new Vector2(-1, -15);
                    sign.Priority = 0;
                    break;
                case StateAnimationTypeE.Attention2:
                    sign.AliginPosType = AliginPositionE.Lower;
                    break;
                case StateAnimationTypeE.Terrifying:
                    sign.PositionModification = new Vector2(-1, 6);
                    break;
                case StateAnimationTypeE.Handcuffs:
                    sign.PositionModification = new Vector2(-2, 2);
                    break;
                case StateAnimationTypeE.Phone:
                    sign.PositionModification = new Vector2(-1, 7);
                    break;
                case StateAnimationTypeE.XboxAttackButton:
                    sign.PositionModification = new Vector2(-1, 7);
                    break;
                case StateAnimationTypeE.KeyboardAttackButton:
                    sign.PositionModification = new Vector2(-1, 7);
                    break;
                case StateAnimationTypeE.Question:
                    sign.PositionModification = new Vector2(-1, 10);
                    break;
                // Suspicion bar, drawn as a sliced sprite at 0.14 width per percent: a value of 50
                // gives width 7. It carries the MaxSusp emitter and, on the default Upper row,
                // sits at (0,0) plus (-7,3).
                case StateAnimationTypeE.SuspensionBar:
                    sign.PositionModification = new Vector2(-7, 3);
                    sign.DimensionsOnePercent = new Vector2(0.14f, 0.01f);                    
                    sign.SignContainerType = SignClipTypeE.SlicedSign;
                    sign.SignEmmiterType = SignEmmiterTypeE.MaxSusp;
                    break;
                // The sprint bar sits on the Lower row. The row default (0,-10) plus (-7,10) puts
                // it at (-7,0) locally.
                case StateAnimationTypeE.SprintBar:
                    sign.PositionModification = new Vector2(-7, 10);
                    sign.DimensionsOnePercent = new Vector2(0.14f, 0.01f);
                    sign.AliginPosType = AliginPositionE.Lower;
                    sign.SignColor = Color.green;
                    sign.SignContainerType = SignClipTypeE.SlicedSign;
                    break;
                case StateAnimationTypeE.Massacre:
                    sign.PositionModification = new Vector2(-7, 10);
                    sign.DimensionsOnePercent = new Vector2(0.14f, 0.01f);
                    sign.AliginPosType = AliginPositionE.Lower;
                    sign.SignColor = Color.yellow;
                    sign.SignContainerType = SignClipTypeE.SlicedSign;
                    break;
                case StateAnimationTypeE.Target:
                    sign.SignColor = Color.red;
                    sign.AliginPosType = AliginPositionE.Lower;
                    sign.PositionModification = new Vector2(-1, -20);
                    break;
                // When a sign with the Siren emitter type is drawn, the controller also launches
                // the NPC's Dead animation, unless Dead or Dying is already playing.
                case StateAnimationTypeE.Siren:
                    sign.PositionModification = new Vector2(-5, -25);
                    sign.SignEmmiterType = SignEmmiterTypeE.Siren;                   
                    break;
            }
            return sign;
        }
    }
}

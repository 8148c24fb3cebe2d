/*
 * Makes particle systems flicker at random. Start sorts the ParticleSystem of each object returned
 * by GOManager.GetAllChilds into those named Tiny and the rest. FixedUpdate then restarts random
 * tiny ones on every step and random other ones every Pause steps.
 */
using System;
using System.Linq;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.UObjects
{
    public class LightController : MonoBehaviour
    {
        private readonly List<ParticleSystem> _lights = new List<ParticleSystem>();
        private readonly List<ParticleSystem> _tinyLights = new List<ParticleSystem>();

        public int Pause = 10;

        private int _frame;

        private void Start()
        {
            var all = GOManager.GetAllChilds(gameObject);

            foreach (var em in 
                from lt in all
                select lt.GetComponent<ParticleSystem>() 
                into emmLt
                where emmLt != null
                select emmLt)
            {
                if (em.name == "Tiny")
                {
                    _tinyLights.Add(em);
                }
                else
                {
                    _lights.Add(em);
                }
            }
        }

        private void FixedUpdate()
        {
            if (_tinyLights.Count > 0)
            {
                // Random.Range with ints excludes its maximum, so with 6 tiny lights the bound is
                // 0 to 2, and the same index may be picked twice.
                for (var i = 0; i < UnityEngine.Random.Range(0,_tinyLights.Count/2); i++)
                {
                    _tinyLights[UnityEngine.Random.Range(0, _tinyLights.Count)].Play();
                }
            }

            _frame++;

            var manyRandLignts = UnityEngine.Random.Range(0, _lights.Count/2);

            // _frame counts fixed steps and returns to 0 after each burst, so with Pause at 10
            // every tenth step plays.
            if (Pause == _frame)
            {
                for (var i = 0; i < manyRandLignts; i++)
                {
                    _lights[UnityEngine.Random.Range(0, _lights.Count)].Play();
                }
                _frame = 0;
            }
        }
    }
}

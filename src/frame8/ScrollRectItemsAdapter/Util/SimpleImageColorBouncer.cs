/*
 * Oscillates a Graphic's color between a and b every frame along a sine wave whose speed is set by
 * the period.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace frame8.ScrollRectItemsAdapter.Util
{
	/// <summary>
	/// Used to reproduce "loading" effect.
	/// </summary>
	public class SimpleImageColorBouncer : MonoBehaviour
	{
		public Color a;
		public Color b;

		[SerializeField] [Range(0.001f, 10f)] float _PeriodInSeconds = 0.3f;

		Graphic _Graphic;


		void Start() { _Graphic = GetComponent<Graphic>(); }

		/// <summary>
		/// The sine is shifted and halved into a 0..1 blend; a full cycle takes 2π times the
		/// period, about 1.88 s at 0.3.
		/// </summary>
		void Update() { _Graphic.color = Color.Lerp(a, b, (Mathf.Sin(Time.time / _PeriodInSeconds) + 1f) / 2f); }
	}
}

/*
 * Serializable record holding a single time value for a course.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Runner.MyIO
{
	[Serializable]
	internal struct CourseRecord
	{
		public float time;
	}
}

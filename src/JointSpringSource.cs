/*
 * Holds joint spring settings whose setters clamp input: spring and damper never drop below zero,
 * and target position stays within 0 to 1.
 */
using UnityEngine;
public struct JointSpringSource
{
	float m_spring;

	float m_damper;

	float m_targetPosition;

	public float Spring
	{
		get
		{
			return this.m_spring;
		}
		set
		{
			this.m_spring = Mathf.Max(0f, value);
		}
	}

	public float Damper
	{
		get
		{
			return this.m_damper;
		}
		set
		{
			this.m_damper = Mathf.Max(0f, value);
		}
	}

	public float TargetPosition
	{
		get
		{
			return this.m_targetPosition;
		}
		set
		{
			this.m_targetPosition = Mathf.Clamp01(value);
		}
	}
}

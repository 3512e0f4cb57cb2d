/*
 * Points the inherited follow logic at the camera transform assigned in the inspector, once
 * delayed initialization runs.
 */
namespace Framework
{
    using UnityEngine;
    
    public class FollowCamera : FollowInput
    {
		public Transform cameraTransform;

		protected override void Initialize()
		{
			base.Initialize();

			m_origin = cameraTransform;

		}
	}
}

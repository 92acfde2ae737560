/*
 * Wraps the results of four kinds of biometric operations in one read-only object. Each public
 * constructor passes its result's status, plus whichever of template, score and template id that
 * result carries, to the private constructor, which fills the rest with null or 0.
 */
using System;
using NextBiometrics.Biometrics;

namespace FennoLix.Misc
{
    public class BiometricInfo
    {
        #region Private fields
        
        NBBiometricsStatus _status;
        NBBiometricsTemplate _template;
        int _score;
        Object _templateId;
        
        #endregion
        
        #region Public properties

        public NBBiometricsStatus Status { get { return _status; } }
        public NBBiometricsTemplate Template { get { return _template; } }
        public int Score { get { return _score; } }
        public Object TemplateId { get { return _templateId; } }
    
        #endregion
		
        #region Private constructors
		
        /// <summary>
        /// This is the only place the fields are set, so an instance never changes after
        /// construction.
        /// </summary>
        BiometricInfo(NBBiometricsStatus status, NBBiometricsTemplate template, int score, Object templateId)
        {
			_status = status;
            _template = template;
			_score = score;
            _templateId = templateId;
		}
		
        #endregion
        
        #region Public constructors

        /// <summary>
        /// Enroll and extract results give Score 0, so a score of 0 does not show that matching
        /// ran.
        /// </summary>
        public BiometricInfo(NBBiometricsCreateEnrollTemplateResult result) : this(result.Status, result.Template, 0, null) {}
        public BiometricInfo(NBBiometricsExtractResult result) : this(result.Status, result.Template, 0, null) {}
		public BiometricInfo(NBBiometricsVerifyResult result) : this(result.Status, null, result.Score, null) {}
        /// <summary>
        /// Only identify results set TemplateId.
        /// </summary>
        public BiometricInfo(NBBiometricsIdentifyResult result) : this(result.Status, null, result.Score, result.TemplateId) {}

		#endregion

	} // class BiometricInfo

} // namespace FennoLix.Misc

/*
 * Holds the Bearer scheme names and the issuer and audience constants, and builds token validation
 * parameters that check the signature against a given symmetric key and the audience against the
 * listed values.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;

namespace Mivolin.Web
{
    public class JwtAuthenticationOptions : JwtBearerOptions
    {
        public const string AuthenticationScheme = "Bearer";
        public const string ChallengeScheme = "Bearer";
        public const string ValidAudiences = "mivolin.io";
        public const string ValidIssuers = "mivolin.io";

        public static TokenValidationParameters GetTokenValidationParameters(SymmetricSecurityKey securityKey)
        {
            var tokenValidationParameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = securityKey,

                ValidateAudience = true,
                ValidAudiences = ValidAudiences.Split(','),

                ValidateIssuer = false,
                ValidIssuers = ValidIssuers.Split(','),

                ValidateLifetime = false                
            };

            return tokenValidationParameters;
        }
    }
}

/*
 * Configures AutoMapper conversions for the API: request models become User or Permission
 * entities, and User and UserRegion entities become view models. Only the UserVM mapping has a
 * custom member rule.
 */
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using CalveFen.Auth.API.CreationModels;
using CalveFen.Auth.API.ViewModels;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.API.AutoMapper
{
    public class AutoMapperProfile : Profile
    {
        public AutoMapperProfile()
        {

            // Fullname is Lastname, one space, then Firstname; Lastname "A" and Firstname "B" give
            // "A B".
            CreateMap<User, UserVM>()
          .ForMember(u => u.Fullname, opt => opt.MapFrom(src => src.Lastname + " " + src.Firstname));

            CreateMap<UserRegistrationModel, User>();
            CreateMap<UserAdminUpdateModel, User>();
            CreateMap<UserUpdateModel, User>();
            CreateMap<PermissionCM, Permission>();

            CreateMap<UserRegion, UserRegionVM>();
        }
    }
}

/*
 * Input for saving a category, where Name is required and Description is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace API.DTOs.ServiceDto
{
    public class CategorySaveDto
    {
        [Required]
        public string Name { get; set; }
        public string Description { get; set; }
    }
}

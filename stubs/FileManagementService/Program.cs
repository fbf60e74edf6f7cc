// Stands in for the real file-management service, which can't be had here: see README.
FileManagementService.StandIn.StandInService.Build(args).Run();

-- Stand-in for a shop's data, not the point-of-sale system's: one organization with one user, and a user of another organization.
DELETE FROM GlobalUsers;
DELETE FROM Organizations;
INSERT INTO Organizations (id, zip_code, town, street1) VALUES (-1, '12345', 'Musterstadt', 'Backstraße 1');
INSERT INTO GlobalUsers (id, username, password, organization_id) VALUES (1, 'baecker', 'brot', -1), (2, 'fremd', 'brot', -2);
